using Dorroza.Notification.Site;

namespace Dorroza.Communication.Server.Notifications;

/// <summary>
/// A server notification service.
/// </summary>
interface INotificationService : IServerConnectionStatus
{
    /// <summary>
    /// Gets or sets the value indicating whether service operation is enabled.
    /// </summary>
    bool IsEnabled { get; set; }

    /// <summary>
    /// Starts the service.
    /// </summary>
    void Start();

    /// <summary>
    /// Stops the service.
    /// </summary>
    void Stop();

    /// <summary>
    /// Sends the <see cref="IMessage" /> to the server via WebSocket connection.
    /// </summary>
    /// <typeparam name="T">A message type.</typeparam>
    /// <param name="message">A message.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken" />.</param>
    /// <returns>Whether message was send or not</returns>
    Task<bool> SendAsync<T>(T message, CancellationToken cancellationToken) where T : IMessage;

    /// <summary>
    /// Acknowledges the <see cref="IMessage" /> received from the server via WebSocket connection.
    /// </summary>
    /// <typeparam name="T">A message type.</typeparam>
    /// <param name="message">A message.</param>
    /// <param name="context">A context that was received with notification.</param>
    /// <returns>Whether message was acknowledged or not.</returns>
    Task<bool> AcknowledgeAsync<T>(T message, IMessageContext context);

    /// <summary>
    /// Subscribes callback to be called when message is received of this type.
    /// </summary>
    /// <typeparam name="T">A message type.</typeparam>
    /// <param name="handler">Message handler.</param>
    void Subscribe<T>(Action<T> handler) where T : IMessage;

    /// <summary>
    /// Subscribes to callback to be called when notification is received of this type.
    /// </summary>
    /// <typeparam name="T">A message type.</typeparam>
    /// <param name="handler">Notification handler.</param>
    void Subscribe<T>(Action<T, IMessageContext> handler) where T : IMessage;
}
