/*
 * Declares server calls for advance orders: fetch by requests, push with no reply, and reconcile,
 * whose reply is declared nullable.
 */
namespace Dorroza.Ordering.AdvanceOrders.Server;

using Dorroza.State.AdvanceOrders.Site;

internal interface IAdvanceOrdersServiceClient
{
    Task<List<AdvanceOrder>> GetOrdersAsync(
        List<AdvanceOrderRequest> requests,
        CancellationToken cancellationToken
    );

    Task PushOrdersAsync(
        List<AdvanceOrder> orders,
        CancellationToken cancellationToken
    );

    Task<ReconcileReply?> ReconcileOrdersAsync(
        ReconcileRequest request,
        CancellationToken cancellationToken
    );
}
