/*
 * Cancellable async client that reads the last order-item-production push time, possibly null, and
 * pushes lists of order item productions.
 */
using Dorroza.Historical.Site;

namespace Dorroza.Historical.Server;

internal interface IOrderItemProductionsServiceClient
{
	Task<DateTimeOffset?> GetLastPushedAsync(CancellationToken cancellationToken);
	Task PushAsync(List<OrderItemProduction> orderItemsProduction, CancellationToken cancellationToken);
}
