/*
 * Asks a peer device for its DeviceState over the "state" route served by StateRouteRegistrar, and
 * returns the reply without inspecting the result code.
 */
using IPeerService = Dorroza.Communication.Peer.Peering.IPeerService;

namespace Dorroza.State.Services.Peering;

internal class StateServiceClient : IStateServiceClient
{
    private readonly IPeerService _peerService;

    public StateServiceClient(IPeerService peerService)
    {
        _peerService = peerService;
    }

    public async Task<DeviceState> GetStateAsync(int device,
        CancellationToken cancellationToken)
    {
        var result = await _peerService
            .SendMessageAsync<Communication.Peer.Peering.NoRequest, DeviceState>(device, "state", null,
                cancellationToken: cancellationToken);
        return result.Reply;
    }
}
