using System;
using System.Linq;
using System.Net.WebSockets;
using System.Threading.Tasks;

namespace Dorroza.Communication.Server.Notifications.WebSockets;

/// <summary>
/// Abstraction over a client WebSocket so connections can be created by IClientWebSocketFactory and
/// replaced in tests. Options must be set before ConnectAsync, since headers are sent during the
/// handshake. ReceiveAsync fills only the supplied buffer, so a long message may arrive in several
/// results until EndOfMessage is true. CloseOutputAsync only closes the sending side; incoming data
/// can still be received.
/// </summary>
interface IClientWebSocket : IDisposable
{
    /// <summary>
    /// Gets the Web Socket options for the client.
    /// </summary>
    IClientWebSocketOptions Options { get; }

    /// <summary>
    /// Gets the current state of the WebSocket.
    /// </summary>
    WebSocketState State { get; }

    /// <summary>
    /// Initiates a WebSocket closure if a WebSocket connection already exists.
    /// </summary>
    /// <param name="closeStatus">The WebSocket close status.</param>
    /// <param name="statusDescription">A description of the close status.</param>
    /// <param name="cancellationToken">The token for cancellation operation.</param>
    /// <returns>A task representing the asynchronous close operation.</returns>
    Task CloseOutputAsync(WebSocketCloseStatus closeStatus, string? statusDescription, CancellationToken cancellationToken);

    /// <summary>
    /// Connects to a WebSocket server as an asynchronous operation.
    /// </summary>
    /// <param name="uri">The URI of the WebSocket server to connect to.</param>
    /// <param name="cancellationToken">A cancellation token used to propagate notification that the operation should be canceled.</param>
    /// <returns>A task that will complete when the operation is complete.</returns>
    Task ConnectAsync(Uri uri, CancellationToken cancellationToken);

    /// <summary>
    /// Receives data from the WebSocket asynchronously.
    /// </summary>
    /// <param name="buffer">The buffer to store the received data.</param>
    /// <param name="cancellationToken">The token for cancellation operation.</param>
    /// <returns>A task representing the asynchronous receive operation.</returns>
    Task<WebSocketReceiveResult> ReceiveAsync(ArraySegment<byte> buffer, CancellationToken cancellationToken);

    /// <summary>
    /// Sends a message to the WebSocket server as an asynchronous operation.
    /// </summary>
    /// <param name="buffer">The buffer containing the message to send.</param>
    /// <param name="messageType">One of the enumeration values that specifies whether the buffer is clear text or in a binary format.</param>
    /// <param name="endOfMessage">Indicates whether the data in count represents the end of the message.</param>
    /// <param name="cancellationToken">A cancellation token used to propagate notification that the operation should be canceled.</param>
    /// <returns>A task object that represents the asynchronous send operation.</returns>
    Task SendAsync(ArraySegment<byte> buffer, WebSocketMessageType messageType, bool endOfMessage, CancellationToken cancellationToken);
}
