/*
 * Asks a peer device which device it holds as leader, or sets a new leader on it, using the
 * "leader.get" and "leader.set" message types of the peer service.
 */
namespace Dorroza.Communication.Peer.Peering.Clients;

internal class LeaderServiceClient : ILeaderServiceClient
{
    private readonly IPeerService _peerService;

    public LeaderServiceClient(IPeerService peerService)
    {
        _peerService = peerService;
    }

    /// <summary>
    /// throwExceptions is true, so a failed send throws instead of returning a result code; a null
    /// reply is passed through unchanged.
    /// </summary>
    public async Task<int?> GetLeaderAsync(int device, CancellationToken cancellationToken)
        => (await _peerService.SendMessageAsync<NoRequest, int?>(device, "leader.get", default, throwExceptions: true, cancellationToken)).Reply;

    public async Task SetLeaderAsync(int device, int leaderDevice, CancellationToken cancellationToken)
        => await _peerService.SendMessageAsync<int, NoReply>(device, "leader.set", leaderDevice, throwExceptions: true, cancellationToken);
}
