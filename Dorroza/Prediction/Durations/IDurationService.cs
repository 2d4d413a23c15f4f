/*
 * Contract for the cached duration store: lookup by item, time-based and paged listing,
 * initialization, refresh from remote, purging of deleted records, and reset.
 */
using Dorroza.Communication.Peer;
using Dorroza.Data;
using Dorroza.Data.Site;
using Dorroza.Prediction.Site;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace Dorroza.Prediction.Durations;

internal interface IDurationService
{
    StepDuration[] GetDurations(Guid item);

    RecordsWithTime<Duration> GetDurations(PagedRequest request);

    /// <summary>
    /// The unpaged listing returns every record updated after the given time in one result.
    /// </summary>
    [Obsolete("Use the paged version as of 3/18/25")]
    RecordsWithTime<Duration> GetDurations(DateTimeOffset? updatedSince);

    Task InitializeAsync(CancellationToken cancellationToken);

    Task PurgeDurationsAsync(DateTimeOffset deletedBefore, CancellationToken cancellationToken);

    Task<bool> RefreshDurationsAsync(RefreshContext context, CancellationToken cancellationToken);

    void Reset();
}
