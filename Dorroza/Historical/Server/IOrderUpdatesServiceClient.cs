/*
 * Cancellable async client that reads the last order-update push time, possibly null, and pushes
 * order update lists.
 */
using Dorroza.Historical.Site;

namespace Dorroza.Historical.Server;

internal interface IOrderUpdatesServiceClient
{
	Task<DateTimeOffset?> GetLastPushedAsync(CancellationToken cancellationToken);
	Task PushAsync(List<OrderUpdate> orderUpdates, CancellationToken cancellationToken);
}
