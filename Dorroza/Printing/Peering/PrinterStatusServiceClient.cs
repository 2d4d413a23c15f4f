/*
 * Calls the "printerStatuses" route on another device with an empty NoRequest and returns the
 * dictionary from the peer reply. It is the calling side of the route PrinterStatusRouteRegistrar
 * maps, so the route string must match that registration.
 */
using Dorroza.Communication.Peer.Peering;
using Dorroza.Printing.Status;

namespace Dorroza.Printing.Peering;

internal class PrinterStatusServiceClient : IPrinterStatusServiceClient
{
    private readonly IPeerService _peerService;

    public PrinterStatusServiceClient(IPeerService peerService)
    {
        _peerService = peerService;
    }

    public async Task<Dictionary<int, PrinterStatusDetails>> GetAllPrinterStatusesAsync(int device,
        CancellationToken cancellationToken)
    {
        var request = new NoRequest();
        var peerResponse = await _peerService.SendMessageAsync<NoRequest, Dictionary<int, PrinterStatusDetails>>(device, "printerStatuses", request, throwExceptions: true, cancellationToken);
        return peerResponse.Reply;
    }
}
