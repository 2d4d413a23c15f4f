using Dorroza.Communication.Server.Notifications.WebSockets;

namespace Dorroza.Communication.Server.Notifications;

/// <summary>
/// Factory to create a data (notification)  listener.
/// </summary>
interface INotificationListenerFactory
{
    /// <summary>
    /// Creates a new data listener.
    /// </summary>
    INotificationListener CreateListener(IClientWebSocket webSocket);
}
