/*
 * Discovery status values, and a discovery service that can be switched on and off and reports
 * status changes and found peers through events.
 */
using System;

namespace Dorroza.Communication.Peer.Discovery;

public enum DiscoveryStatus
{
    AddressMismatch,
    Disabled,
    ListenPortFailure,
    Stopped,
    Running,
    UnknownFailure
}

internal interface IDiscoveryService
{
    event Action<DiscoveryStatus> StatusChanged;
    event Action<DiscoveredPeer> PeerFound;

    void Disable( );
    void Enable( );
}
