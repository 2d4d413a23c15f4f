/*
 * Sends a print job to the "printJobs" route of the given device through the peer service, with
 * NoReply as the reply type and throwExceptions set to true.
 */
using Dorroza.Communication.Peer.Peering;

namespace Dorroza.Printing.Peering;

internal class PrintJobsServiceClient : IPrintJobsServiceClient
{
    private readonly IPeerService _peerService;

    public PrintJobsServiceClient(IPeerService peerService)
    {
        _peerService = peerService;
    }

    public async Task AddPrintJobAsync(int device, PrintJob printJob, CancellationToken cancellationToken)
    {
        await _peerService.SendMessageAsync<PrintJob, NoReply>(device, "printJobs", printJob,
            throwExceptions: true, cancellationToken);
    }
}
