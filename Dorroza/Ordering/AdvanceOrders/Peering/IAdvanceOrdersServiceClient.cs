/*
 * Declares peer calls for advance orders, each addressed to a device by number: fetch orders for
 * requests, push orders with no reply, and reconcile.
 */
namespace Dorroza.Ordering.AdvanceOrders.Peering;

using Dorroza.State.AdvanceOrders.Site;

internal interface IAdvanceOrdersServiceClient
{
    Task<List<AdvanceOrder>> GetOrdersAsync(
        int device,
        List<AdvanceOrderRequest> requests,
        CancellationToken cancellationToken
    );

    Task PushOrdersAsync(
        int device,
        List<AdvanceOrder> orders,
        CancellationToken cancellationToken
    );

    Task<ReconcileReply> ReconcileOrdersAsync(
        int device,
        ReconcileRequest request,
        CancellationToken cancellationToken
    );
}
