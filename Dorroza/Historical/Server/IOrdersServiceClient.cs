/*
 * Cancellable async client that reads the last order push time, possibly null, and pushes order
 * lists.
 */
using Dorroza.Historical.Site;

namespace Dorroza.Historical.Server;

internal interface IOrdersServiceClient
{
	Task<DateTimeOffset?> GetLastPushedAsync(CancellationToken cancellationToken);
	Task PushAsync(List<Order> orders, CancellationToken cancellationToken);
}
