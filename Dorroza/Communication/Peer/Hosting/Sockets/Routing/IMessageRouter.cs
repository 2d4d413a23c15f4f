/*
 * Contract for a router that can be started and stopped; Route returns a bool for each received
 * message.
 */
namespace Dorroza.Communication.Peer.Hosting.Sockets.Routing;

internal interface IMessageRouter
{
    bool Route( ReceivedMessage message );
    void Start( );
    void Stop( );
}
