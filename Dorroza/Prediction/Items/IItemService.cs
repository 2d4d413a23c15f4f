/*
 * Contract for the cached item store: lookup by name and source id, time-based and paged listing,
 * initialization, refresh from remote, and reset.
 */
using Dorroza.Communication.Peer;
using Dorroza.Data;
using Dorroza.Data.Site;
using Dorroza.Prediction.Site;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace Dorroza.Prediction.Items;

internal interface IItemService
{
    Item? GetItem(string name, string sourceId);

    RecordsWithTime<Item> GetItems(PagedRequest request);

    /// <summary>
    /// The unpaged listing returns every item updated after the given time in one result.
    /// </summary>
    [Obsolete("Use the paged version as of 3/18/25")]
    RecordsWithTime<Item> GetItems(DateTimeOffset? updatedSince);

    Task InitializeAsync(CancellationToken cancellationToken);

    Task<bool> RefreshItemsAsync(RefreshContext context, CancellationToken cancellationToken);

    void Reset();
}
