/*
 * Sets a quantity, either from the button or from a numeric keypad, and applies it to what is
 * selected on the current order. With no order, the quantity is only stored as pending in the UI
 * state. Otherwise, one selected modifier has its quantity updated. A single selected item then
 * has its quantity updated and the selections are cleared. If neither applies, the value is stored
 * as pending for the next item or modifier. Two or more selected modifiers are rejected with an
 * error.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Ordering.User;
using Dorroza.Shell.Models.OrderViews;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.Views.Components;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class QuantityHandler
    : ButtonFunctionHandler<QuantityParameters>
{
    private readonly IInputDialogService _inputDialogService;
    private readonly IMessageDialogService _messageDialogService;
    private readonly IOrderingService _orderingService;
    private readonly IOrderingUIState _orderingUIState;
    private readonly IUserOrderingState _userState;

    public QuantityHandler(
        IOrderingService orderingService,
        IOrderingUIState orderingUIState,
        IUserOrderingState userState,
        IInputDialogService inputDialogService,
        IMessageDialogService messageDialogService)
        : base("Quantity")
    {
        _inputDialogService = inputDialogService;
        _messageDialogService = messageDialogService;
        _orderingService = orderingService;
        _orderingUIState = orderingUIState;
        _userState = userState;
    }

    protected override async Task<bool> InvokeAsync(
        QuantityParameters functionParameters)
    {
        IOrder? order = _userState.CurrentOrder;

        // Defaults to 1, and stays 1 when the keypad returns null or an empty string.
        int quantity = 1;
        // A configured quantity of 0 is treated like no quantity, and the user is asked instead.
        if (functionParameters.Quantity is null || functionParameters.Quantity == 0)
        {
            // The keypad is opened with NumericKeypadType.Integer, an empty starting value and a
            // four-digit maximum.
            string quantityString = await
                _inputDialogService.OpenNumericKeypadAsync(
                    Resources.ButtonFunctions.EnterQuantity,
                    string.Empty,
                    NumericKeypadType.Integer,
                    maximumDigits: 4);

            if (!string.IsNullOrEmpty(quantityString))
            {
                quantity = int.Parse(quantityString);
            }
        }
        else
        {
            quantity = functionParameters.Quantity.Value;
        }

        // Without a current order, the quantity becomes pending in the UI state for a later item.
        if (order is null)
        {
            _orderingUIState.Quantity = quantity;
            return true;
        }

        List<OrderItemModifierView> selectedModifiers
            = _orderingUIState.GetCurrentOrderView().SelectedModifiers;

        if (selectedModifiers.Any())
        {
            if (selectedModifiers.Count > 1)
            {
                await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.SelectOnlyOneModifier);
                return false;
            }

            // The modifier's order item is looked up by OrderItemId; an unknown item or one
            // already sent stops the action with an error.
            OrderItemModifierView? selectedModifier = selectedModifiers[0];
            IOrderItem? orderItem = order.GetItem(selectedModifier.OrderItemId);
            if (orderItem is null)
            {
                await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.ModifierNotFoundOnOrder);
                return false;
            }

            if (orderItem.IsSent)
            {
                await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.ItemHasAlreadyBeenSent);
                return false;
            }

            UpdateQuantityOnModifier updateQuantityOnModifier = new()
            {
                OrderId = order.Id,
                OrderItemId = orderItem.Id,
                ModifierId = selectedModifier.Id,
                Quantity = quantity
            };

            // The selection is set before the update request, so it stays in place even when the
            // update fails.
            _orderingUIState.GetCurrentOrderView().SetModifierSelection(
                selectedModifier.ItemId, selectedModifier.Id, true, true, true
            );

            try
            {
                // An OrderingException's message is shown to the user and ends the action with
                // false.
                await _orderingService.UpdateQuantityOnModifierAsync(updateQuantityOnModifier);
            }
            catch (OrderingException ex)
            {
                await _messageDialogService.PromptErrorAsync(ex.Message);
                return false;
            }
        }

        // Item selection is checked even after a modifier update, so when one item and one
        // modifier are both selected, both receive the quantity.
        List<Guid> selectedItems =
            _orderingUIState.GetCurrentOrderView().SelectedItems
                .Select(i => i.Id).ToList();

        // Only exactly one selected item is updated; zero or several selected items leave all
        // items untouched.
        if (selectedItems.Count == 1)
        {
            IOrderItem? orderItem = order.GetItem(selectedItems[0]);
            if (orderItem is null)
            {
                await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.ItemNotFoundOnOrder);
                return false;
            }

            UpdateQuantityOnItem updateQuantityOnItem = new()
            {
                OrderId = order.Id,
                OrderItemId = orderItem.Id,
                Quantity = quantity
            };

            try
            {
                await _orderingService.UpdateQuantityOnItemAsync(updateQuantityOnItem);
            }
            catch (OrderingException ex)
            {
                await _messageDialogService.PromptErrorAsync(ex.Message);
                return false;
            }

            // Selections are cleared only after a successful item update.
            _orderingUIState.GetCurrentOrderView().ClearSelections(true);
        }
        else if (!selectedModifiers.Any())
        {
            // No modifier updated and zero or several selected items: the quantity becomes pending
            // rather than applied.
            _orderingUIState.Quantity = quantity;
        }

        return true;
    }
}
