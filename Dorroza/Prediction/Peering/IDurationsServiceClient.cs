/*
 * Peer-side client that asks a given device for a page of durations. The response includes the
 * records and a time value.
 */
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Data.Site;
using Dorroza.Prediction.Site;
using System.Threading;
using System.Threading.Tasks;
using PeerRecordsWithTime = Dorroza.Communication.Peer.RecordsWithTime<Dorroza.Prediction.Site.Duration>;

namespace Dorroza.Prediction.Peering;

internal interface IDurationsServiceClient
{
    Task<PeerRecordsWithTime> GetDurationsAsync(int device, PagedRequest request, CancellationToken cancellationToken);
}
