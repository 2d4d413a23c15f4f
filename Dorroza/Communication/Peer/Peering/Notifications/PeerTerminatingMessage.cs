/*
 * Carries the number of a device as an IMessage; only the constructor sets it.
 */
using Dorroza.Notification.Site;

namespace Dorroza.Communication.Peer.Peering.Notifications;

public class PeerTerminatingMessage : IMessage
{
    private readonly int _device;

    public PeerTerminatingMessage(int device)
    {
        _device = device;
    }

    public int Device => _device;
}
