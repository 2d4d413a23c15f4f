/*
 * Creates each notification socket as a new ClientWebSocket with a 45-second keep-alive interval,
 * wrapped in ClientWebSocketAdapter. A fresh instance is needed per connection, since a
 * ClientWebSocket can only connect once.
 */
using System;
using System.Net.WebSockets;

namespace Dorroza.Communication.Server.Notifications.WebSockets
{
  class ClientWebSocketFactory : IClientWebSocketFactory
  {
    private const int KeepAliveIntervalSeconds = 45;

    public IClientWebSocket CreateWebSocket()
    {
      var webSocket = new ClientWebSocket()
      {
        Options =
        {
          KeepAliveInterval = TimeSpan.FromSeconds(KeepAliveIntervalSeconds),
        },
      };

      return new ClientWebSocketAdapter(webSocket);
    }
  }
}
