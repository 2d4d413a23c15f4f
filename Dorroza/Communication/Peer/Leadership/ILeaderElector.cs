namespace Dorroza.Communication.Peer.Leadership;

/// <summary>
/// Returns whether this device should become leader and, if not, when to try again.
/// </summary>
internal interface ILeaderElector
{
    (bool Set, int? RecheckMilliseconds) ElectLeader( int device );
    void OnFollowerDisconnected( );
}
