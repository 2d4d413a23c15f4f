using Dorroza.Communication.Server.Notifications.WebSockets;
using Dorroza.Notification.Site;

namespace Dorroza.Communication.Server.Notifications;

/// <summary>
/// A listener to listen WebSocket messages.
/// </summary>
interface INotificationListener
{
    /// <summary>
    /// Gets the WebSocket.
    /// </summary>
    IClientWebSocket WebSocket { get; }

    /// <summary>
    /// Starts listening of WebSocket messages.
    /// </summary>
    void Start();

    /// <summary>
    /// Stops listening of WebSocket messages.
    /// </summary>
    void Stop();

    /// <summary>
    /// Occurs when connection was lost.
    /// </summary>
    event Action? ConnectionLost;

    /// <summary>
    /// Occurs when a message or notification was received.
    /// </summary>
    event Action<IMessage, Guid?>? NotificationReceived;
}
