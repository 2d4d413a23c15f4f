/*
 * Declares pushing site advance orders for a sync, with a bool result.
 */
namespace Dorroza.Ordering.AdvanceOrders.Synchronization;

using Dorroza.State.AdvanceOrders.Site;

internal interface IAdvanceOrderPusher
{
    Task<bool> PushOrdersAsync(List<AdvanceOrder> toPush, CancellationToken cancellationToken);
}
