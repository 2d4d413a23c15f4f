/*
 * Peer-side client that asks a given device for a page of items. The response includes the records
 * and a time value.
 */
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Data.Site;
using Dorroza.Prediction.Site;
using System.Threading;
using System.Threading.Tasks;
using PeerRecordsWithTime = Dorroza.Communication.Peer.RecordsWithTime<Dorroza.Prediction.Site.Item>;

namespace Dorroza.Prediction.Peering;

internal interface IItemsServiceClient
{
    Task<PeerRecordsWithTime> GetItemsAsync(int device, PagedRequest request, CancellationToken cancellationToken);
}
