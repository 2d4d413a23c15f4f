namespace Dorroza.Communication.Server.Notifications.WebSockets;

/// <summary>
/// Options containing the configuration settings for a <see cref="IClientWebSocket"/> instance.
/// </summary>
interface IClientWebSocketOptions
{
    /// <summary>
    /// Sets a given WebSocket HTTP header to the specified value.
    /// </summary>
    /// <param name="headerName">The WebSocket header to be associated with the specified value.</param>
    /// <param name="headerValue">The value for the specified header.</param>
    void SetRequestHeader(string headerName, string headerValue);
}
