/*
 * Sends the current order through the ordering service, optionally limited to the selected items.
 * When the parameters ask for the limit, the selected ids are filtered against the order;
 * otherwise the id list stays null and the whole order is sent. The request is stamped with the
 * local time, and the method returns true once the service call completes.
 */
using Dorroza.Ordering;
using Dorroza.Ordering.Services;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.Services.UI;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class SendOrderHandler : ButtonFunctionHandler<SendOrderParameters> {
    private readonly IOrderingService _orderingService;
    private readonly IOrderingUIState _orderingUIState;
    private readonly IValidationHelper _validationHelper;

    public SendOrderHandler(
        IOrderingService orderingService,
        IOrderingUIState orderingUIState,
        IValidationHelper validationHelper)
        : base("SendOrder") {
        _orderingService = orderingService;
        _orderingUIState = orderingUIState;
        _validationHelper = validationHelper;
    }

    protected override async Task<bool> InvokeAsync(SendOrderParameters functionParameters) {
        IOrder? order = _validationHelper.GetOrder(false, true);
        if (order is null) {
            return false;
        }
        // Null means no item limit; a list is created only when LimitToSelectedItems is set.
        List<Guid>? orderItemIds = null;
        if (functionParameters.LimitToSelectedItems) {
            orderItemIds = new List<Guid>();
            var selectedOrderItemIds = _orderingUIState.GetCurrentOrderView().SelectedItems.Select(i => i.Id).ToList();
            foreach (Guid orderItemId in selectedOrderItemIds) {
                // Selected ids that are not found on the order are skipped, and items whose
                // CanSend is false are left out. If none qualify, an empty list is still sent with
                // LimitItems true.
                IOrderItem? orderItem = order.GetItem(orderItemId);
                if (orderItem is null) {
                    continue;
                }
                if (orderItem.CanSend) {
                    orderItemIds.Add(orderItemId);
                }
            }
        }
        var sendOrder = new SendOrder {
            LimitItems = functionParameters.LimitToSelectedItems,
            OrderId = order.Id,
            OrderItemIds = orderItemIds,
            Time = DateTimeOffset.Now,
        };
        // No exception is caught here, so a service failure propagates to the caller instead of
        // showing a dialog.
        await _orderingService.SendOrderAsync(sendOrder);
        return true;
    }
}
