/*
 * Fetches one page of durations for a refresh. A null array signals that the fetch failed.
 */
using Dorroza.Data;
using Dorroza.Data.Site;
using Dorroza.Prediction.Site;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Prediction.Durations;

internal interface IRemoteDurationProvider
{
    Task<(Duration[]?, DateTimeOffset?)> GetDurationsAsync(PagedRequest request, RefreshContext context, CancellationToken cancellationToken);
}
