/*
 * Sets up, starts and stops routing of incoming request contexts.
 */
using Dorroza.Communication.Api.Http;

namespace Dorroza.Communication.Api.Routing
{
    internal interface IRouter
    {
        void Initialize();
        void Route(IHttpListenerContext context);
        void Start();
        void Stop();
    }
}
