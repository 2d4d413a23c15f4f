/*
 * Registers the whole peer communication stack in a dependency injection container, with every
 * service as a singleton created on first resolution. The settings objects are derived from a
 * PeerCommunicationSettings that this method does not register, so the caller must add it or
 * resolving any settings-dependent service fails. Services with both internal and public
 * interfaces are registered once under the internal interface, and the public one forwards to it,
 * so both resolve to one instance.
 */
using Dorroza.Communication.Peer.Authentication;
using Dorroza.Communication.Peer.Authorization;
using Dorroza.Communication.Peer.Discovery;
using Dorroza.Communication.Peer.Hosting;
using Dorroza.Communication.Peer.Hosting.Sockets;
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Logging;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Peer.Peering.Clients;
using Dorroza.Communication.Peer.Sockets;
using Dorroza.Communication.Peer.Sockets.Messaging;
using Dorroza.Communication.Peer.Status;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Communication.Peer;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddPeerCommunication(this IServiceCollection services)
    {
        services.AddSingleton<IBasicAuthorizationProvider, BasicAuthorizationProvider>();

        services.AddSingleton<IBroadcastService, BroadcastService>();
        services.AddSingleton<IDiscoveryService, DiscoveryService>();
        services.AddSingleton<IListenerService, ListenerService>();

        // The discovery broadcast and listener settings are both built from the peering section,
        // so they share its DiscoveryPort, and changing that port moves sender and listener
        // together.
        services.AddSingleton(i =>
        {
            PeeringSettings peeringSettings = i.GetRequiredService<PeeringSettings>();

            return new BroadcastSettings(peeringSettings.DiscoveryPort, peeringSettings.DiscoveryBroadcastIntervalMilliseconds);
        });

        services.AddSingleton(i =>
        {
            PeeringSettings peeringSettings=i.GetRequiredService<PeeringSettings>();

            return new ListenerSettings(peeringSettings.DiscoveryPort);
        });

        services.AddSingleton<IHostService, HostService>();

        // Resolves to whatever object the settings' Hosting property holds at first resolution; a
        // later reassignment of the property is not seen.
        services.AddSingleton(i => i.GetRequiredService<PeerCommunicationSettings>().Hosting);
        services.AddSingleton<IHost, Hosting.Sockets.SocketHost>();
        services.AddSingleton<IIncomingConnectionMonitor, IncomingConnectionMonitor>();
        services.AddSingleton<IConnectionMonitorProcessor, ConnectionMonitorProcessor>();

        services.AddSingleton<IMessageRouter, MessageRouter>();
        services.AddSingleton<IMessageRouterProcessor, MessageRouterProcessor>();
        services.AddSingleton<IRouteMap, RouteMap>();
        services.AddSingleton<IRouteMapper, RouteMapper>();
        // IRouteRegistrar is registered twice. Injecting IEnumerable<IRouteRegistrar> yields both
        // registrars, while resolving a single IRouteRegistrar returns only the last one,
        // LeaderRouteRegistrar.
        services.AddSingleton<IRouteRegistrar, HostRouteRegistrar>();

        services.AddSingleton<IAuthenticationService, AuthenticationService>();

        services.AddSingleton<ILeaderServiceInternal, LeaderService>();
        services.AddSingleton<IConnectedPeers, ConnectedPeers>();
        // Forwards to the ILeaderServiceInternal registration rather than registering
        // LeaderService again, which would create a second instance with its own state.
        services.AddSingleton<ILeaderService>(i=>i.GetRequiredService<ILeaderServiceInternal>());
        services.AddSingleton<ILeaderElector, LeaderElector>();
        services.AddSingleton<ILeaderEvaluator, LeaderEvaluator>();
        services.AddSingleton(i=>i.GetRequiredService<PeerCommunicationSettings>().Leadership);
        services.AddSingleton<IRouteRegistrar, LeaderRouteRegistrar>();

        services.AddSingleton<IPeerEvaluator, PeerEvaluator>();
        services.AddSingleton<IPeerNotifier, PeerNotifier>();

        services.AddSingleton<INotificationServiceInternal, NotificationService>();
        services.AddSingleton<INotificationService>(i => i.GetRequiredService<INotificationServiceInternal>());

        services.AddSingleton<IPeerServiceInternal, PeerService>();
        services.AddSingleton<IPeerService>(i => i.GetRequiredService<IPeerServiceInternal>());
        services.AddSingleton(i => i.GetRequiredService<PeerCommunicationSettings>().Peering);
        services.AddSingleton<IPeerFactory, PeerFactory>();
        services.AddSingleton<IPeerConnectionFactory, PeerConnectionFactory>();
        services.AddSingleton<IPeerList, PeerList>();
        services.AddSingleton<IConnectingService, ConnectingService>();
        services.AddSingleton<IMonitoringService, MonitoringService>();

        services.AddSingleton<ILeaderServiceClient, LeaderServiceClient>();

        services.AddSingleton<IPeerSocketFactory, PeerSocketFactory>();

        services.AddSingleton<IMessageSerializer, MessageSerializer>();
        services.AddSingleton<IMessageEncryptor, MessageEncryptor>();
        services.AddSingleton<IReplySerializer, ReplySerializer>();

        services.AddSingleton<IDeviceStatusService, DeviceStatusService>();

        // PeerCommunication is what starts and stops the leader, device status and peer services
        // registered above.
        services.AddSingleton<IPeerCommunication, PeerCommunication>();

        services.AddSingleton<ILogScopeProvider, LogScopeProvider>();

        services.AddSingleton<IExecutionGuardFactory, ExecutionGuardFactory>();

        // Returns the same collection so that calls can be chained.
        return services;
    }
}
