/*
 * Public peer access: result codes, the hosting address and port, discovery and hosting status
 * events, connect and disconnect events by device number, peer lookup, and typed request/reply
 * messaging to one device.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Communication.Peer.Discovery;
using Dorroza.Communication.Peer.Hosting;

namespace Dorroza.Communication.Peer.Peering;

public enum PeerResult
{
    Error,
    NotAvailable,
    Success
}

public interface IPeerService
{
    bool AllPeersConnected { get; }
    IPAddress? HostingIPAddress { get; }
    int HostingPort { get; }

    event Action<DiscoveryStatus>? DiscoveryStatusChanged;
    event Action<HostingStatus>? HostingStatusChanged;
    event Action<int>? PeerConnected;
    event Action<int>? PeerDisconnected;

    IPeer? GetPeer( int device );
    bool IsPeerConnected( int device );

    /// <summary>
    /// Only the device and type are required; throwExceptions defaults to false.
    /// </summary>
    Task<SendMessageResult<TReply>> SendMessageAsync<TRequest, TReply>( int device,
        string type,
        TRequest payload = default,
        bool throwExceptions = false,
        CancellationToken cancellationToken = default );
}
