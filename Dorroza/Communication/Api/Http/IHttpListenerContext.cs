/*
 * Pairs one incoming request with the response written for it.
 */
namespace Dorroza.Communication.Api.Http
{
    internal interface IHttpListenerContext
    {
        IHttpListenerRequest Request { get; }
        IHttpListenerResponse Response { get; }
    }
}
