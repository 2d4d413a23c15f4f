/*
 * Writable HTTP response: set the status and content length, write the body, then close.
 */
using Dorroza.Runtime;

namespace Dorroza.Communication.Api.Http
{
    internal interface IHttpListenerResponse
    {
        long ContentLength64 { get; set; }
        IStream OutputStream { get; }
        int StatusCode { get; set; }
        void Close();
    }
}
