/*
 * Passes header settings to the wrapped ClientWebSocketOptions, which accept them only before the
 * socket starts connecting.
 */
using System.Net.WebSockets;

namespace Dorroza.Communication.Server.Notifications.WebSockets
{
  class ClientWebSocketOptionsAdapter : IClientWebSocketOptions
  {
    private readonly ClientWebSocketOptions _options;

    internal ClientWebSocketOptionsAdapter(ClientWebSocketOptions options)
    {
      _options = options;
    }

    public void SetRequestHeader(string headerName, string headerValue)
    {
      _options.SetRequestHeader(headerName, headerValue);
    }
  }
}
