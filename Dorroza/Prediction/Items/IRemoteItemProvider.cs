/*
 * Fetches one page of items for a refresh. A null array signals that the fetch failed.
 */
using Dorroza.Data;
using Dorroza.Data.Site;
using Dorroza.Prediction.Site;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Prediction.Items;

internal interface IRemoteItemProvider
{
    Task<(Item[]?, DateTimeOffset?)> GetItemsAsync(PagedRequest request, RefreshContext context, CancellationToken cancellationToken);
}
