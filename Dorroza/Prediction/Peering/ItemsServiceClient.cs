using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Data.Site;
using Dorroza.Prediction.Site;

namespace Dorroza.Prediction.Peering
{
    /// <summary>
    /// Provides an implementation for retrieving items from a peer service asynchronously.
    /// </summary>
    /// <param name="peerService">The peer service used to communicate with items endpoints. Cannot be null.</param>
    internal class ItemsServiceClient(IPeerService peerService) : IItemsServiceClient
    {
        private readonly IPeerService _peerService = peerService;

        /// <summary>
        /// Asynchronously retrieves a collection of items for the specified device and paged request parameters.
        /// </summary>
        /// <param name="device">The identifier of the device for which to retrieve items.</param>
        /// <param name="request">The paged request specifying the range of items to retrieve.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a collection of items and a timestamp indicating when the data was retrieved.</returns>
        public async Task<RecordsWithTime<Item>> GetItemsAsync(int device, PagedRequest request, CancellationToken cancellationToken)
        {
            // Sends to the "items" route mapped by ItemsRouteRegistrar; the name and types must
            // match on both devices.
            var items = await _peerService.SendMessageAsync<PagedRequest, RecordsWithTime<Item>>(device, "items", request, true, cancellationToken);

            // Only the reply payload is passed on to the caller.
            return items.Reply;
        }
    }
}
