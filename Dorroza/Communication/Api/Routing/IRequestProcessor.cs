/*
 * Handles one incoming request context asynchronously, honouring the caller's cancellation token.
 */
using Dorroza.Communication.Api.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Api.Routing
{
    internal interface IRequestProcessor
    {
        Task ProcessAsync(IHttpListenerContext context, CancellationToken cancellationToken);
    }
}
