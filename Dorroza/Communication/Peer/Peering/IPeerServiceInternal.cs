/*
 * Internal peer service used during handshakes: AuthenticationService calls
 * AssociateConnectionAsync and reports a false result as AlreadyConnected. It adds timestamped
 * connect events, disconnection by socket, peer lookup, and start and stop.
 */
using System;
using System.Threading.Tasks;
using Dorroza.Communication.Peer.Sockets;

namespace Dorroza.Communication.Peer.Peering;

internal interface IPeerServiceInternal : IPeerService
{
    DateTimeOffset? ActiveSince { get; }

    event Action<int, DateTimeOffset>? PeerConnectedInternal;
    event Action<int, DateTimeOffset>? PeerDisconnectedInternal;

    Task<bool> AssociateConnectionAsync( int device,
        IPeerSocket connection,
        Version applicationVersion,
        string platform,
        string systemName,
        System.Threading.CancellationToken cancellationToken );
    Task DisconnectPeerAsync( IPeerSocket connection );
    IPeerInternal GetPeerInternal( int device );

    void Start( );
    void Stop( );
}
