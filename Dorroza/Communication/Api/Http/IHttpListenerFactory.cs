/*
 * Creates HTTP listeners so callers need not construct them directly.
 */
namespace Dorroza.Communication.Api.Http
{
    internal interface IHttpListenerFactory
    {
        IHttpListener CreateListener();
    }
}
