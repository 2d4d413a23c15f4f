/*
 * Reports a failed server exchange, carrying a ServerResult category and, when an HTTP response
 * was received, its status code.
 */
using System;
using System.Net;

namespace Dorroza.Communication.Server.Connection
{
  public class ServerCommunicationException : Exception
  {
    private readonly ServerResult _result;
    private readonly HttpStatusCode? _httpStatusCode;

    public HttpStatusCode? HttpStatusCode
    { get { return _httpStatusCode; } }

    public ServerResult Result
    { get { return _result; } }

    /// <summary>
    /// Wraps an unexpected exception, keeping its message and inner exception; the result is Error
    /// and no status code is set.
    /// </summary>
    internal ServerCommunicationException(Exception innerException)
      : base(innerException.Message, innerException)
    { _result = ServerResult.Error; }

    public ServerCommunicationException(ServerResult result, string message, HttpStatusCode? httpStatusCode = null)
      : base(message)
    {
      _httpStatusCode = httpStatusCode;

      _result = result;
    }
  }
}
