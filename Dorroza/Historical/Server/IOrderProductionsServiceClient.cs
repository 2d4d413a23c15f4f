/*
 * Cancellable async client that reads the last order-production push time, possibly null, and
 * pushes order production lists.
 */
using Dorroza.Historical.Site;

namespace Dorroza.Historical.Server;

internal interface IOrderProductionsServiceClient
{
	Task<DateTimeOffset?> GetLastPushedAsync(CancellationToken cancellationToken);
	Task PushAsync(List<OrderProduction> ordersProduction, CancellationToken cancellationToken);
}
