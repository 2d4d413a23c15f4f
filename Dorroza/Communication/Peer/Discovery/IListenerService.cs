/*
 * Contract for a listener that can be started and stopped and raises discovery status changes and
 * found peers.
 */
using System;

namespace Dorroza.Communication.Peer.Discovery;

internal interface IListenerService
{
    event Action<DiscoveryStatus> StatusChanged;
    event Action<DiscoveredPeer> PeerFound;

    void Start( );
    void Stop( );
}
