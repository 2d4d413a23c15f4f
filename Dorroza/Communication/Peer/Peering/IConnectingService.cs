/*
 * Defines why a peer connection ends and whether discovery is on. Also declares the contract of a
 * service that binds incoming sockets to devices, reacts to changes in the device list, and
 * reports peers connecting and disconnecting with a timestamp.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Communication.Peer.Sockets;
using Dorroza.Devices;

namespace Dorroza.Communication.Peer.Peering;

using Device = Dorroza.Devices.Device;

/// <summary>
/// Reasons passed when a peer is disconnected, as in IPeerInternal.DisconnectAsync and
/// IPeerSocket.DisconnectRequested.
/// </summary>
internal enum DisconnectReason
{
    AlreadyConnected,
    HandshakeFailure,
    NoNetwork,
    NotAuthorized,
    PeerDisconnected,
    PeerDisconnecting,
    PeerIPChanged,
    PeerMismatch,
    PeerTerminating,
    ProtocolError,
    Stale,
    Timeout,
    TransportError,
    UnknownFailure
}

internal enum DiscoveryEnabledStatus
{
    Disabled,
    Enabled,
    NoNetwork
}

internal interface IConnectingService
{
    event Action<DiscoveryEnabledStatus> DiscoveryEnabledChanged;
    /// <summary>
    /// Event arguments are the device number and the time of the change.
    /// </summary>
    event Action<int, DateTimeOffset> PeerConnected;
    event Action<int, DateTimeOffset> PeerDisconnected;

    Task<bool> AssociateConnectionAsync( int device,
        IPeerSocket connection,
        Version applicationVersion,
        string platform,
        string systemName,
        CancellationToken cancellationToken );

    Task DisconnectPeerAsync( IPeerSocket connection );
    void OnDeviceAdded( IPeerInternal peer );
    void OnDeviceChanged( Device device, IPeerInternal peer );
    void OnDeviceInvalid( int number );
    void OnHostDeviceChanged( );

    void Start( );
    void Stop( );
}
