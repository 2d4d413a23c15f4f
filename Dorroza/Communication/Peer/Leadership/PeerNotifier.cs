using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Peer.Peering.Clients;

namespace Dorroza.Communication.Peer.Leadership;

/// <summary>
///     Represents an object who notifies Peers that the leader has changed.
/// </summary>
/// <param name="connectPeers">The connected Peers.</param>
/// <param name="leaderServiceClient">The leader service client.</param>
/// <param name="logger">The message logger.</param>
internal class PeerNotifier(IConnectedPeers connectPeers, ILeaderServiceClient leaderServiceClient, ILogger<LeaderService> logger) : IPeerNotifier
{
    private readonly IConnectedPeers _connectPeers = connectPeers;
    private readonly ILeaderServiceClient _leaderServiceClient = leaderServiceClient;
    private readonly ILogger _logger = logger;

    #region IPeerNotifier Members

    /// <summary>
    ///     Notifies a peer of the leader device.
    /// </summary>
    /// <param name="peer">The Peer device to notify.</param>
    /// <param name="leaderDevice">The new leader device.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The task to await.</returns>
    public async Task NotifyPeerAsync(int peer, int leaderDevice, CancellationToken cancellationToken)
    {
        try
        {
            // Only PeerCommunicationException is caught, so one unreachable peer is logged and
            // does not stop the others from being notified; any other exception reaches the
            // caller.
            await _leaderServiceClient.SetLeaderAsync(peer, leaderDevice, cancellationToken);
        }
        catch(PeerCommunicationException exception)
        {
            // NotAvailable is a communication issue logged as a warning; every other result is
            // logged as an error.
            if(exception.Result == PeerResult.NotAvailable)
                _logger.LogWarning("Communication issue notifying Peer {Peer} of leader change.", peer);
            else
                _logger.LogError("Unexpected error notifying Peer {Peer} of leader change.", peer);
        }
    }

    /// <summary>
    ///     Notifies peers of the leader device.
    /// </summary>
    /// <param name="leaderDevice">The new leader device.</param>
    /// <param name="excludePeers">The Peer devices to exclude.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The task to await.</returns>
    public async Task NotifyPeersAsync(int leaderDevice, HashSet<int> excludePeers, CancellationToken cancellationToken)
    {
        // With no connected peers this returns before building the list, so nothing is logged at
        // information level.
        if(_connectPeers.Count == 0)
        {
            _logger.LogDebug("No peers to notify about leader change.");

            return;
        }

        // The set is copied into an array first so the loop below works on a fixed list of
        // devices; excluded devices are left out.
        int[] peers = [.. _connectPeers.Devices.Except(excludePeers)];

        _logger.LogInformation("Notifying {Count} peers about leader change.", peers.Length);

        // Peers are notified one at a time, so each one waits for the previous peer's call to
        // finish.
        foreach(int peer in peers)
            await NotifyPeerAsync(peer, leaderDevice, cancellationToken);
    }

    #endregion
}
