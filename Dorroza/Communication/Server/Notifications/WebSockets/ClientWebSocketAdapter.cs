/*
 * Forwards the IClientWebSocket members one to one to a wrapped ClientWebSocket, with no
 * buffering, locking or error translation.
 */
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Server.Notifications.WebSockets
{
  class ClientWebSocketAdapter : IClientWebSocket, IDisposable
  {
    /// <summary>
    /// The adapter owns this socket; Dispose disposes it.
    /// </summary>
    private readonly ClientWebSocket _webSocket;
    private readonly IClientWebSocketOptions _options;
    
    internal ClientWebSocketAdapter(ClientWebSocket webSocket)
    {
      // Created once around the socket's own Options, so headers set through it apply to this
      // socket's ConnectAsync.
      _options = new ClientWebSocketOptionsAdapter(webSocket.Options);
      _webSocket = webSocket;
    }

    public IClientWebSocketOptions Options
    { get { return _options; } }

    public WebSocketState State
    { get { return _webSocket.State; } }

    public async Task CloseOutputAsync(WebSocketCloseStatus closeStatus, string? statusDescription, CancellationToken cancellationToken)
    {
      await _webSocket.CloseOutputAsync(closeStatus, statusDescription, cancellationToken);
    }

    public async Task ConnectAsync(Uri uri, CancellationToken cancellationToken)
    {
      await _webSocket.ConnectAsync(uri, cancellationToken);
    }

    public void Dispose()
    {
      _webSocket.Dispose();

      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Receive and send pass exceptions and cancellation through from the socket unchanged;
    /// NotificationService catches WebSocketException itself.
    /// </summary>
    public async Task<WebSocketReceiveResult> ReceiveAsync(ArraySegment<byte> buffer, CancellationToken cancellationToken)
    {
      return await _webSocket.ReceiveAsync(buffer, cancellationToken);
    }

    public async Task SendAsync(ArraySegment<byte> buffer, WebSocketMessageType messageType, bool endOfMessage, CancellationToken cancellationToken)
    {
      await _webSocket.SendAsync(buffer, messageType, endOfMessage, cancellationToken);
    }
  }
}
