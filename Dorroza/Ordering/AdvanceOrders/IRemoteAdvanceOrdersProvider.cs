/*
 * Declares the far side of advance order sync: fetching orders by request, pushing site orders and
 * reconciling; a null reconcile reply makes FullSyncOrderIdentifier return null.
 */
namespace Dorroza.Ordering.AdvanceOrders;

using Dorroza.State.AdvanceOrders.Site;
using SiteAdvanceOrder = Dorroza.State.AdvanceOrders.Site.AdvanceOrder;

internal interface IRemoteAdvanceOrdersProvider
{
    Task<List<SiteAdvanceOrder>> GetOrdersAsync(
        List<AdvanceOrderRequest> requests,
        CancellationToken cancellationToken
    );

    Task<bool> PushOrdersAsync(List<SiteAdvanceOrder> orders, CancellationToken cancellationToken);

    Task<ReconcileReply?> ReconcileOrdersAsync(
        ReconcileRequest request,
        CancellationToken cancellationToken
    );
}
