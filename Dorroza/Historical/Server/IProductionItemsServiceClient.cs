/*
 * Cancellable async client that reads the last production-item push time, possibly null, and
 * pushes production item lists.
 */
using Dorroza.Historical.Site;

namespace Dorroza.Historical.Server;

internal interface IProductionItemsServiceClient
{
	Task<DateTimeOffset?> GetLastPushedAsync(CancellationToken cancellationToken);
	Task PushAsync(List<ProductionItem> productionItems, CancellationToken cancellationToken);
}
