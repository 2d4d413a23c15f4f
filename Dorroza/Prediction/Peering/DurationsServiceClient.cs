using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Data.Site;
using Dorroza.Prediction.Site;

namespace Dorroza.Prediction.Peering
{
    /// <summary>
    /// Provides an implementation for retrieving duration information from a peer service asynchronously.
    /// </summary>
    /// <param name="peerService">The peer service used to communicate with remote Durations endpoints. Cannot be null.</param>
    internal class DurationsServiceClient(IPeerService peerService) : IDurationsServiceClient
    {
        private readonly IPeerService _peerService = peerService;

        /// <summary>
        /// Asynchronously retrieves duration information for the specified paged request and device.
        /// </summary>
        /// <param name="device">The identifier of the device for which to retrieve duration information.</param>
        /// <param name="request">The paged request specifying the range of durations to retrieve.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the records and timestamp corresponding to the requested durations.</returns>
        public async Task<RecordsWithTime<Duration>> GetDurationsAsync(int device, PagedRequest request, CancellationToken cancellationToken)
        {
            // The "durations" route name and the PagedRequest and RecordsWithTime of Duration
            // types must match the registrar's mapping on the receiving device.
            var durations = await _peerService.SendMessageAsync<PagedRequest, RecordsWithTime<Duration>>(device, "durations", request, true, cancellationToken);

            // Only the reply payload is returned; anything else in the message result is dropped
            // here.
            return durations.Reply;
        }
    }
}
