/*
 * Sends record ids with update times to one peer device on the "applications" route and returns
 * the reply array. The peer answers through the handler that ApplicationsRouteRegistrar maps.
 */
using Dorroza.Communication.Peer.Peering;
using Dorroza.Data;
using Dorroza.Integrations.Site;
using Dorroza.Logging;

namespace Dorroza.Integrations.Peering;

using Application = Dorroza.Integrations.Site.Application;

internal class ApplicationsServiceClient : IApplicationsServiceClient
{
    private readonly IPeerService _peerService;

    public ApplicationsServiceClient(IPeerService peerService)
    {
        _peerService = peerService;
    }

    public async Task<Application[]> GetApplicationsAsync(int device, RecordIdAndUpdated[] records,
        CancellationToken cancellationToken)
    {
        var response = await _peerService.SendMessageAsync<RecordIdAndUpdated[], Application[]>(device, "applications",
            records, true, cancellationToken);

        // RemoteApplicationProvider catches PeerCommunicationException around this call.
        return response.Reply;
    }
}
