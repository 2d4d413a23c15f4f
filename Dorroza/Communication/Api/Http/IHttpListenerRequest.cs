/*
 * Read-only view of an incoming HTTP request: method, raw URL, headers, content type and length,
 * body stream, and the caller's remote endpoint.
 */
using Dorroza.Runtime;
using System.Collections.Specialized;
using System.Net;

namespace Dorroza.Communication.Api.Http
{
    internal interface IHttpListenerRequest
    {
        long ContentLength64 { get; }
        string ContentType { get; }
        NameValueCollection Headers { get; }
        string HttpMethod { get; }
        IStream InputStream { get; }
        string RawUrl { get; }
        IPEndPoint RemoteEndPoint { get; }
    }
}
