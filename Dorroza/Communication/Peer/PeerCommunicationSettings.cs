/*
 * Groups the hosting, leadership and peering settings; each section defaults to a new instance, so
 * a fresh object has none null.
 */
using Dorroza.Communication.Peer.Hosting;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Peering;

namespace Dorroza.Communication.Peer;

public class PeerCommunicationSettings
{
    public HostingSettings Hosting { get; set; } = new();

    public LeadershipSettings Leadership { get; set; } = new();

    public PeeringSettings Peering { get; set; } = new();
}
