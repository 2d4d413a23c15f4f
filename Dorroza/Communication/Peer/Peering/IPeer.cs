/*
 * Describes a remote peer at three levels. The first is a public read-only view of address,
 * status, platform and version. The second is an internal peer for one device that tracks
 * connection attempts, heartbeats and messaging. The third is a single connection that either
 * takes over a socket or dials out, and then carries requests and notifications. Loss of a
 * connection is reported through the OnConnectionLostAsync callback with a DisconnectReason.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Communication.Peer.Authentication;
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Communication.Peer.Sockets;
using Dorroza.Devices;

namespace Dorroza.Communication.Peer.Peering;

using Device = Dorroza.Devices.Device;

public enum ConnectionStatus
{
    Disconnected,
    Disconnecting,
    Connected,
    Connecting
}

public interface IPeer
{
    IPAddress? Address { get; }
    ConnectionStatus ConnectionStatus { get; }
    string? Platform { get; }
    Version? Version { get; }
}

internal interface IPeerInternal : IPeer
{
    int? IPAddressSettings { get; }
    bool CanConnect { get; }
    bool CanHeartbeat { get; }
    DateTimeOffset? Connected { get; }
    int ConnectionAttempts { get; }
    int Device { get; }
    /// <summary>
    /// new hides IPeer.Address with a settable property, and an implementer must satisfy both
    /// declarations.
    /// </summary>
    new IPAddress? Address { get; set; }
    bool? IsOutboundConnection { get; }
    DateTimeOffset? LastCommunication { get; }
    DateTimeOffset NextConnectionAttempt { get; }
    int? Port { get; set; }
    string? SystemName { get; }

    event Action<IPeerInternal, DateTimeOffset>? Disconnected;

    DateTimeOffset? AssociateConnection( IPeerSocket connection,
        Version applicationVersion,
        string platform,
        string systemName );

    Task BroadcastNotificationsAsync( System.Collections.Generic.List<Dorroza.Communication.Peer.Notifications.NotificationInfo> notifications, bool wait, System.Threading.CancellationToken cancellationToken );
    Task<DateTimeOffset?> ConnectAsync( System.Threading.CancellationToken cancellationToken );
    Task DisconnectAsync( DisconnectReason reason );
    Task HeartbeatAsync( System.Threading.CancellationToken cancellationToken );
    bool IsConnection( IPeerSocket socket );
    void OnDeviceChanged( Device device );
    /// <summary>
    /// payload and cancellationToken have defaults, so a request without a body can pass only the
    /// type.
    /// </summary>
    Task<SendMessageResult<TReply>> SendMessageAsync<TRequest, TReply>( string type,
        TRequest payload = default,
        System.Threading.CancellationToken cancellationToken = default );
}

internal interface IPeerConnection : IDisposable
{
    DateTimeOffset? Connected { get; }
    DateTimeOffset? LastCommunication { get; }
    string? Platform { get; }
    IPeerSocket? Socket { get; }
    string? SystemName { get; }
    Version? Version { get; }

    /// <summary>
    /// Settable async callback that receives a DisconnectReason; it is nullable, so nothing may be
    /// attached.
    /// </summary>
    Func<DisconnectReason, Task>? OnConnectionLostAsync { get; set; }

    void Associate( IPeerSocket socket,
        Version applicationVersion,
        string platform,
        string systemName );

    /// <summary>
    /// address, port and device are nullable; authenticationInfo carries the fields that
    /// AuthenticationService checks on the receiving side.
    /// </summary>
    Task<bool> ConnectAsync( IPAddress? address,
        int? port,
        Device? device,
        AuthenticationInfo authenticationInfo,
        bool throwExceptions,
        CancellationToken cancellationToken );
    Task DisconnectAsync( bool notifyPeer );
    Task HeartbeatAsync( CancellationToken cancellationToken );
    /// <summary>
    /// Takes the same parameter list as IPeerInternal.BroadcastNotificationsAsync.
    /// </summary>
    Task NotifyAsync( System.Collections.Generic.List<Dorroza.Communication.Peer.Notifications.NotificationInfo> notifications, bool wait, CancellationToken cancellationToken );
    Task<SendMessageResult<TReply>> RequestAsync<TRequest, TReply>( string type,
        TRequest payload = default,
        CancellationToken cancellationToken = default );
}
