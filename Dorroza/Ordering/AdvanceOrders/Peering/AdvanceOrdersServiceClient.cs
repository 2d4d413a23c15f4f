/*
 * Calls another device over the peer service using the same three route names the registrar maps,
 * always with throwExceptions set to true, and returns the reply payload.
 */
using Dorroza.Communication.Peer.Peering;

namespace Dorroza.Ordering.AdvanceOrders.Peering;

using Dorroza.State.AdvanceOrders.Site;

internal class AdvanceOrdersServiceClient(IPeerService peerService) : IAdvanceOrdersServiceClient
{
    private readonly IPeerService _peerService = peerService;

    public async Task<List<AdvanceOrder>> GetOrdersAsync(
        int device,
        List<AdvanceOrderRequest> requests,
        CancellationToken cancellationToken
    )
    {
        var response = await _peerService.SendMessageAsync<
            List<AdvanceOrderRequest>,
            List<AdvanceOrder>
        >(device, "advanceOrders.get", requests, throwExceptions: true, cancellationToken);

        // The null-forgiving operator does nothing at run time, so a null Reply reaches the caller
        // as null instead of failing here.
        return response.Reply!;
    }

    public async Task PushOrdersAsync(
        int device,
        List<AdvanceOrder> orders,
        CancellationToken cancellationToken
    )
    {
        // NoReply is used as the reply type because the registrar's push route returns nothing.
        await _peerService.SendMessageAsync<List<AdvanceOrder>, NoReply>(
            device,
            "advanceOrders.push",
            orders,
            throwExceptions: true,
            cancellationToken
        );
    }

    public async Task<ReconcileReply> ReconcileOrdersAsync(
        int device,
        ReconcileRequest request,
        CancellationToken cancellationToken
    )
    {
        // The reconcile reply is read the same way as the get reply, through Reply.
        var response = await _peerService.SendMessageAsync<ReconcileRequest, ReconcileReply>(
            device,
            "advanceOrders.reconcile",
            request,
            throwExceptions: true,
            cancellationToken
        );

        return response!.Reply!;
    }
}
