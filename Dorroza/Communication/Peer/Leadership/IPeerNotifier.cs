/*
 * Contract for telling one peer, or all peers except an excluded set, which device is the leader.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Peer.Leadership;

internal interface IPeerNotifier
{
    Task NotifyPeerAsync( int peer, int leaderDevice, CancellationToken cancellationToken );
    Task NotifyPeersAsync( int leaderDevice, HashSet<int> excludePeers, CancellationToken cancellationToken );
}
