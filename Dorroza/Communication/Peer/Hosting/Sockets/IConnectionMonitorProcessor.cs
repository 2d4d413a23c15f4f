/*
 * Contract for tracking incoming sockets, counting all and new connections, processing them and
 * disconnecting all.
 */
using Dorroza.Sockets;

namespace Dorroza.Communication.Peer.Hosting.Sockets;

internal interface IConnectionMonitorProcessor
{
    int ConnectionCount { get; }
    int NewConnectionCount { get; }

    void AddConnection( ISocket socket );

    void DisconnectAll( );

    int Process( );
}
