/*
 * Repeats one item on the current order. It takes the working item that the validation helper
 * resolves, checks that the item is available in that line's own quantity, and asks the ordering
 * service to repeat that single order item. Any OrderingException from the service is shown to the
 * user and the call returns false; success returns true.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Services;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using static Dorroza.Shell.Resources;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

internal class RepeatItemHandler : ButtonFunctionHandler<RepeatItemParameters> {
    private readonly IMessageDialogService _messageDialogService;
    private readonly IOrderingService _orderingService;
    private readonly IValidationHelper _validationHelper;

    public RepeatItemHandler(
        IMessageDialogService messageDialogService,
        IOrderingService orderingService,
        IValidationHelper validationHelper)
        : base("RepeatItem") {
        _messageDialogService = messageDialogService;
        _orderingService = orderingService;
        _validationHelper = validationHelper;
    }

    protected override async Task<bool> InvokeAsync(RepeatItemParameters functionParameters) {
        IOrder? order = _validationHelper.GetOrder(false, true);
        if (order is null) {
            return false;
        }
        // TargetItemOptions.None is passed as is; a null result is reported as NoItemsSelected
        // rather than as a missing item.
        IOrderItem? orderItem = _validationHelper.GetWorkingItem(TargetItemOptions.None);
        if (orderItem is null) {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.NoItemsSelected);
            return false;
        }
        // Availability is checked against the full quantity of the source line, so repeating a
        // line of quantity 3 needs 3 available. A failed check returns false with no dialog from
        // this method.
        if (!_validationHelper.IsItemAvailable(orderItem.ItemId, orderItem.Quantity)) {
            return false;
        }
        // The request takes a list, but only the working item's id is placed in it.
        var itemsToRepeat = new List<Guid> { orderItem.Id };
        var repeatItemsOnOrder = new RepeatItemsOnOrder {
            NewEntryIds = IdGenerator.ForItem(orderItem),
            OrderId = order.Id,
            OrderItemIds = itemsToRepeat,
        };
        try {
            await _orderingService.RepeatItemsOnOrderAsync(repeatItemsOnOrder);
        } catch (OrderingException e) {
            await _messageDialogService.PromptErrorAsync(e.Message);
            return false;
        }
        return true;
    }
}
