/*
 * Maps three peer routes onto the advance order service: "advanceOrders.get" returns orders for a
 * list of requests, "advanceOrders.push" saves each received order with the sending device's
 * number, and "advanceOrders.reconcile" answers a reconcile request; the peering client sends
 * these same names.
 */
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Ordering.AdvanceOrders.Peering;

using Dorroza.State.AdvanceOrders.Site;

internal class AdvanceOrdersRouteRegistrar(IServiceProvider serviceProvider) : IRouteRegistrar
{
    private readonly IServiceProvider _serviceProvider = serviceProvider;

    public void Register(IRouteMapper mapper)
    {
        // The service is resolved once, when routes are registered, and captured by all three
        // handlers.
        var advanceOrdersService = _serviceProvider.GetRequiredService<IAdvanceOrderService>();

        mapper.Map<List<AdvanceOrderRequest>, List<AdvanceOrder>>(
            "advanceOrders.get",
            async (requests, cancellationToken) =>
            {
                return await advanceOrdersService.GetOrdersAsync(requests, cancellationToken);
            }
        );

        mapper.Map<List<AdvanceOrder>>(
            "advanceOrders.push",
            async (orders, messageSource, cancellationToken) =>
            {
                // Orders are saved one at a time in list order; if a save throws, the orders after
                // it in the list are not saved.
                foreach (var order in orders)
                {
                    await advanceOrdersService.SaveOrderAsync(order, messageSource.Device);
                }
            }
        );

        mapper.Map<ReconcileRequest, ReconcileReply>(
            "advanceOrders.reconcile",
            async (request, cancellationToken) =>
            {
                return await advanceOrdersService.ReconcileOrdersAsync(
                    request,
                    cancellationToken
                );
            }
        );
    }
}
