/*
 * Contract for switching a discovery broadcaster on and off.
 */
namespace Dorroza.Communication.Peer.Discovery;

internal interface IBroadcastService
{
    void Disable( );
    void Enable( );
}
