/*
 * Contract for a monitor that can be started and stopped and to which incoming sockets are handed.
 */
using Dorroza.Sockets;

namespace Dorroza.Communication.Peer.Hosting.Sockets;

internal interface IIncomingConnectionMonitor
{
    void AddConnection( ISocket socket );
    void Start( );
    void Stop( );
}
