using Dorroza.Communication.Peer.Notifications;
using Dorroza.Notification.Site;

namespace Dorroza.Extensions;

/// <summary>
/// Shorter forms of the peer notification calls.
/// </summary>
internal static class NotificationServiceExtensions
{
    /// <summary>
    /// Sends a message to one device without a cancellation token.
    /// </summary>
    public static Task SendAsync<T>(this INotificationService notificationService, int device, T message) where T : IMessage
        => notificationService.SendAsync(device, message, CancellationToken.None);
}
