namespace Dorroza.Communication.Server.Notifications.WebSockets;

/// <summary>
/// Factory to create a client WebSocket.
/// </summary>
interface IClientWebSocketFactory
{
    /// <summary>
    /// Creates a new WebSocket.
    /// </summary>
    /// <returns>A WebSocket.</returns>
    IClientWebSocket CreateWebSocket();
}
