/*
 * Queues an order for advance preparation, then releases its work manually. It waits up to 5000
 * for the order to appear in local state. Then it releases either each item's first make step or
 * every expo order the order has.
 */
namespace Dorroza.Shell.Handlers;

using Dorroza.Ordering;
using Dorroza.State;
using Dorroza.State.Services;

internal class ReleaseAdvanceOrderHandler
    (   IOrderingService orderingService,
        IStateService stateService,
        IState state ) : IReleaseAdvanceOrderHandler {
    private IOrderingService
        _orderingService = orderingService;

    private IStateService
        _stateService = stateService;

    private IState _state = state;

    public async Task ExecuteAsync(Guid orderId) {
        await _orderingService.QueueAdvanceOrderAsync(orderId);
        // The wait's result is not used; the order is read again below, and if it is still absent
        // the method returns without releasing anything.
        await _state.WaitForConditionAsync(( ) => _state.GetOrder(orderId) != null, 5000);

        var order = _state.GetOrder(orderId);
        if (order == null) { return; }
        // With no expo orders, release goes item by item to make stations; otherwise only the expo
        // orders are released and make steps are left alone.
        if (order.ExpoOrders.Count == 0) {
            foreach (var orderItem in order.Items) {
                // Only the first workflow step is considered, so an item whose first step is at
                // another station type is skipped; for a Make step the cast to IMakeItem throws if
                // the station item does not implement it.
                var orderItemStep = orderItem.Workflow.Steps.FirstOrDefault();
                if (orderItemStep != null && orderItemStep.StationType == StationType.Make) {
                    var releaseMakeItem = new ReleaseMakeItem {
                        Item = ((IMakeItem)orderItemStep.StationItem!).Id,
                        Station = orderItemStep.StationItem!.Station,
                        Manual = true
                    };

                    await _stateService.ReleaseMakeItemAsync(releaseMakeItem);
                }
            }
        } else {
            foreach (var expoOrder in order.ExpoOrders) {
                var releaseExpoOrder = new ReleaseExpoOrder {
                    Id = expoOrder.Id,
                    Order = expoOrder.Order.Id,
                    Station = expoOrder.Station,
                    Manual = true
                };
                await _stateService.ReleaseExpoOrderAsync(releaseExpoOrder);
            }
        }
    }
}
