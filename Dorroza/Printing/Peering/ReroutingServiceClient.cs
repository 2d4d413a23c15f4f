/*
 * Calls the "reroutings" route on the given device, the route PrintJobsRouteRegistrar serves, and
 * returns the list from the peer reply. The route string must stay in step with that registration.
 */
using Dorroza.Communication.Peer.Peering;
using Dorroza.Printing.Processing;

namespace Dorroza.Printing.Peering;

internal class ReroutingServiceClient : IReroutingServiceClient
{
    private readonly IPeerService _peerService;

    public ReroutingServiceClient(IPeerService peerService)
    {
        _peerService = peerService;
    }

    public async Task<List<Rerouting>> GetReroutingAsync(int device, CancellationToken cancellationToken)
    {
        var request = new NoRequest();
        var peerResponse = await _peerService.SendMessageAsync<NoRequest, List<Rerouting>>(device, "reroutings", request, throwExceptions: true, cancellationToken);
        return peerResponse.Reply;
    }
}
