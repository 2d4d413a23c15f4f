/*
 * Assigns a seat either to one selected order item or to the ordering UI state. The seat comes
 * from the button parameters when they set one; otherwise it comes from a prompt offering No seat
 * and seats 1 to 8. With exactly one item selected, the ordering service updates that item, then
 * the service details panel is shown and the selections are cleared. With zero or several items
 * selected, the seat is only stored on the UI state and the order is not changed.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.Views.Components;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using static Dorroza.Shell.Resources;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

internal class SeatHandler : ButtonFunctionHandler<SeatParameters> {
    private readonly IInputDialogService _inputDialogService;
    private readonly IMessageDialogService _messageDialogService;
    private readonly IOrderingService _orderingService;
    private readonly IOrderingUIState _orderingUIState;
    private readonly IValidationHelper _validationHelper;
    /// <summary>
    /// Sentinel tag for the No seat button. The prompt returns null on cancel, so null cannot also
    /// mean no seat; this object is compared by reference instead.
    /// </summary>
    private static readonly object NoSeatTag = new();

    public SeatHandler(
        IOrderingService orderingService,
        IOrderingUIState orderingUIState,
        IInputDialogService inputDialogService,
        IMessageDialogService messageDialogService,
        IValidationHelper validationHelper)
        : base("Seat") {
        _inputDialogService = inputDialogService;
        _messageDialogService = messageDialogService;
        _orderingService = orderingService;
        _orderingUIState = orderingUIState;
        _validationHelper = validationHelper;
    }

    protected override async Task<bool> InvokeAsync(SeatParameters functionParameters) {
        IOrder? order = _validationHelper.GetOrder(false, true);
        if (order is null) {
            return false;
        }
        byte? seat;
        if (functionParameters.Seat is null) {
            List<ButtonChoice> buttons = new();
            buttons.Add(new ButtonChoice { Label = ButtonFunctions.NoSeat, Tag = NoSeatTag });
            // The tags are boxed byte values 1 through 8, and the unboxing cast below depends on
            // that.
            for (byte i = 1; i <= 8; i++) {
                buttons.Add(new ButtonChoice { Label = $"{ButtonFunctions.Seat} {i}", Tag = i });
            }
            object? button = await _inputDialogService.OpenButtonPromptAsync(ButtonFunctions.SelectASeat, buttons);
            if (button is null) {
                return false;
            }
            // A seat tag is a boxed byte, which unboxes directly to byte?. For example, the Seat 3
            // button yields 3 and the No seat button yields null.
            seat = ReferenceEquals(button, NoSeatTag) ? null : (byte?)button;
        } else {
            seat = functionParameters.Seat;
        }
        var selectedItems = _orderingUIState.GetCurrentOrderView().SelectedItems.Select(i => i.Id).ToList();
        // Only a single selection targets an item. Two or more selected items are not updated one
        // by one; like an empty selection, they fall through to the UI state branch.
        if (selectedItems.Count == 1) {
            IOrderItem? orderItem = order.GetItem(selectedItems[0]);
            if (orderItem is null) {
                await _messageDialogService.PromptErrorAsync(ButtonFunctions.ItemNotFoundOnOrder);
                return false;
            }
            var updateSeatOnItem = new UpdateSeatOnItem {
                OrderId = order.Id,
                OrderItemId = orderItem.Id,
                Seat = seat,
            };
            try {
                await _orderingService.UpdateSeatOnItemAsync(updateSeatOnItem);
            } catch (OrderingException e) {
                await _messageDialogService.PromptErrorAsync(e.Message);
                return false;
            }
            // These UI changes happen only after the service call succeeds; a failed update
            // returns before them and leaves the selection in place.
            _orderingUIState.ShowServiceDetails = true;
            _orderingUIState.GetCurrentOrderView().ClearSelections(true);
        } else {
            _orderingUIState.Seat = seat;
        }
        return true;
    }
}
