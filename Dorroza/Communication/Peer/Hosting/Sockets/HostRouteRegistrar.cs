/*
 * Maps four named routes for incoming peer messages: authenticate, disconnect, notify and ping.
 * The authenticate and disconnect handlers unwrap the message source to its underlying PeerSocket.
 * They then pass that socket to the authentication service or to the peer service. Notify converts
 * the received notification infos into messages and hands them to the notification service as one
 * batch.
 */
using Dorroza.Communication.Peer.Authentication;
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Peer.Sockets;
using Dorroza.Notification.Site;

namespace Dorroza.Communication.Peer.Hosting.Sockets;

/// <summary>
///     Represents the routes for the Host.
/// </summary>
/// <param name="authenticationService">The authentication service.</param>
/// <param name="notificationService">The notification service.</param>
/// <param name="logger">The logger.</param>
/// <param name="serviceProvider">The service provider.</param>
internal class HostRouteRegistrar(IAuthenticationService authenticationService, INotificationServiceInternal notificationService, ILogger<SocketHost> logger, IServiceProvider serviceProvider) : IRouteRegistrar
{
    private readonly IAuthenticationService _authenticationService = authenticationService;

    private readonly ILogger _logger = logger;

    private readonly INotificationServiceInternal _notificationService = notificationService;

    private readonly IServiceProvider _serviceProvider = serviceProvider;

    #region IRouteRegistrar Members

    /// <summary>
    ///     Registers the routes.
    /// </summary>
    /// <param name="mapper">The mapper.</param>
    public void Register(IRouteMapper mapper)
    {
        mapper.Map<AuthenticationInfo,AuthenticationResult>("authenticate", async (AuthenticationInfo authenticationInfo, IMessageSource source, CancellationToken cancellationToken) =>
        {
            // Assumes the source is a PeerSocketFactory.MessageSourceProxy wrapping a PeerSocket.
            // Any other source throws an InvalidCastException.
            PeerSocket peer = (PeerSocket)((PeerSocketFactory.MessageSourceProxy)(object)source).Inner;

            return await _authenticationService.AuthenticateAsync(authenticationInfo, peer, cancellationToken);
        });

        mapper.Map("disconnect", async (IMessageSource source, CancellationToken cancellationToken) =>
        {
            PeerSocket peer = (PeerSocket)((PeerSocketFactory.MessageSourceProxy)(object)source).Inner;

            // The peer service is resolved from the provider on each call rather than held as a
            // field.
            await _serviceProvider.GetRequiredService<IPeerServiceInternal>().DisconnectPeerAsync(peer);
        });

        mapper.Map("notify", (List<NotificationInfo> notifications) =>
        {
            // Every item is converted, and the whole list goes to Receive in one call. An empty
            // list logs a count of 0 and passes an empty batch.
            List<IMessage> notificationMessages = [.. notifications.Select(NotificationConverter.GetNotification)];
#pragma warning disable CA1873 // Avoid potentially expensive logging
            _logger.LogDebug("{Count} notifications received", notificationMessages.Count);
#pragma warning restore CA1873 // Avoid potentially expensive logging
            _notificationService.Receive(notificationMessages);
        });

        // The handler does nothing; the route only gives ping messages a known name to resolve to.
        mapper.Map("ping", () =>
        {
            // Intentionally empty.
        });
    }

    #endregion
}
