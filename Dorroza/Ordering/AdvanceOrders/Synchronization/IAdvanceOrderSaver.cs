/*
 * Declares saving site advance orders for a sync, returning a count.
 */
namespace Dorroza.Ordering.AdvanceOrders.Synchronization;

using Dorroza.State.AdvanceOrders.Site;

internal interface IAdvanceOrderSaver
{
    Task<int> SaveOrdersAsync(
        List<AdvanceOrder> orders,
        CancellationToken cancellationToken
    );
}
