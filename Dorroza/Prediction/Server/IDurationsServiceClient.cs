/*
 * Server-side client that returns one page of durations as an array.
 */
using Dorroza.Communication.Server.Connection;
using Dorroza.Data.Site;
using Dorroza.Prediction.Site;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Prediction.Server;

internal interface IDurationsServiceClient
{
    Task<Duration[]> GetDurationsAsync(PagedRequest request, CancellationToken cancellationToken);
}
