/*
 * Declares fetching the requested advance orders for a sync, in site form.
 */
namespace Dorroza.Ordering.AdvanceOrders.Synchronization;

using Dorroza.State.AdvanceOrders.Site;

internal interface IAdvanceOrderPuller
{
    Task<List<AdvanceOrder>> PullOrdersAsync(
        List<AdvanceOrderRequest> toPull,
        CancellationToken cancellationToken
    );
}
