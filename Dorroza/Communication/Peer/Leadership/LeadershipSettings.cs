/*
 * Holds leadership options and their defaults: whether peerless operation is allowed, a peer
 * connection threshold and timing values in milliseconds.
 */
namespace Dorroza.Communication.Peer.Leadership;
public class LeadershipSettings
{
    public bool AllowPeerless { get; set; } = true;
    public byte PeerConnectionThreshold { get; set; } = 66;
    public int PeerConnectionTimeoutMilliseconds { get; set; } = 30_000;
    public int ProclaimWaitTimeMilliseconds { get; set; } = 120_000;
}
