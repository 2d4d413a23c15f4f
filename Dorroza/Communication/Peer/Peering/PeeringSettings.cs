/*
 * Peering settings with these defaults: 500 ms between discovery broadcasts, a 10 s heartbeat and
 * a 5 s communication timeout. Both ports default to 0.
 */
namespace Dorroza.Communication.Peer.Peering;

public class PeeringSettings
{
    public bool DisableOutgoingConnections { get; set; }
    public int DiscoveryBroadcastIntervalMilliseconds { get; set; } = 500;
    public int HeartbeatFrequencyMilliseconds = 10000;
    public int CommunicationTimeoutMilliseconds { get; set; } = 5000;
    public int DiscoveryPort { get; set; }
    /// <summary>
    /// PeerConnectionFactory passes this port to every PeerConnection it creates.
    /// </summary>
    public int RequestPort { get; set; }
}
