namespace Dorroza.Communication.Peer.Leadership;

/// <summary>
/// Returns whether this device leads and, if known, the leader device number.
/// </summary>
internal interface ILeaderElector
{
    (bool, int?) ElectLeader( int device );
    void OnFollowerDisconnected( );
}
