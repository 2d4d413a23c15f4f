/*
 * Adds a modifier item to an order item, or swaps it in for one modifier the user has selected,
 * when an order-modifier button is pressed. InvokeAsync first checks that there is an order and
 * that the item named in the button's parameters exists. It then branches on the current order
 * view's modifier selection. Exactly one selected modifier leads to HandleSelectedModifiers, which
 * sends a substitution. No selection targets the working item through HandleOrderModifiers. Both
 * paths require the order item to be unsent and the modifier to lie in a modifier group of the
 * parent item, and both take the pending quantity and modifier code from the shared UI state and
 * reset them to 1 and null after a successful change.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.Models.OrderViews;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.Modifier;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.TemporarySettings;
using Item = Dorroza.Shell.TemporarySettings.Item;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;
using OrderItemModifier = Dorroza.Ordering.Services.OrderItemModifier;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class OrderModifierHandler
    : ButtonFunctionHandler<OrderModifierParameters>
{
    private readonly IMessageDialogService _messageDialogService;
    private readonly IModifierService _modifierService;
    private readonly IOrderingService _orderingService;
    private readonly IOrderingUIState _orderingUIState;
    private readonly ISettingsService _settingsService;
    private readonly IValidationHelper _validationHelper;

    public OrderModifierHandler(
        IOrderingService orderingService,
        IOrderingUIState orderingUIState,
        ISettingsService settingsService,
        IMessageDialogService messageDialogService,
        IModifierService modifierService,
        IValidationHelper validationHelper)
        : base("OrderModifier")
    {
        _messageDialogService = messageDialogService;
        _modifierService = modifierService;
        _orderingService = orderingService;
        _orderingUIState = orderingUIState;
        _settingsService = settingsService;
        _validationHelper = validationHelper;
    }

    protected override async Task<bool> InvokeAsync(
        OrderModifierParameters functionParameters)
    {
        // GetOrder's two flags are passed through as they stand; a null result ends the action
        // with false, and no dialog is shown here.
        IOrder? order = _validationHelper.GetOrder(false, true);
        if (order is null)
        {
            return false;
        }

        OrderModifierParameters parameters = functionParameters;

        // The button's ItemId must resolve to a settings item; otherwise the user sees an
        // item-not-found error and nothing is changed.
        Item? modifier = _settingsService.GetItem(parameters.ItemId);
        if (modifier is null)
        {
            await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.ItemNotFound);
            return false;
        }

        List<OrderItemModifierView> selectedModifiers =
            _orderingUIState.GetCurrentOrderView().SelectedModifiers;

        // The null-conditional Count makes a null selection list behave like an empty one, so it
        // falls through to the working-item branch.
        if (selectedModifiers?.Count > 0)
        {
            // Two or more selected modifiers are rejected, since a substitution replaces exactly
            // one old modifier.
            if (selectedModifiers.Count != 1)
            {
                await _messageDialogService
                    .PromptErrorAsync(Resources.ButtonFunctions.SelectOnlyOneModifier);

                return false;
            }
            // The parent order item is found through the selected modifier's OrderItemId, and the
            // selection's Id becomes the old modifier id in the substitution.
            IOrderItem? selectedOrderItem =
                order.GetItem(selectedModifiers[0].OrderItemId);

            await HandleSelectedModifiers(order, modifier, _orderingUIState.Quantity,
                selectedOrderItem, selectedModifiers[0].Id);

            // This branch returns false even after a substitution, while the working-item branch
            // returns true.
            return false;
        }
        else
        {
            // With no modifier selected, the working item chosen by the validation helper receives
            // the modifier; if there is none, the action ends with false and no message.
            IOrderItem? orderItem =
                _validationHelper.GetWorkingItem(TargetItemOptions.None);

            if (orderItem is null)
            {
                return false;
            }

            await HandleOrderModifiers(order, modifier, orderItem);
        }
        return true;
    }

    /// <summary>
    /// The dialog calls below are started without being awaited; exceptions thrown inside those
    /// tasks are not observed here.
    /// </summary>
    private async Task HandleSelectedModifiers(IOrder order, Item modifier, int quantity,
        IOrderItem orderItem, Guid modifierId)
    {
        // Sent items cannot be changed, so the method stops after starting the error dialog.
        if (orderItem.IsSent)
        {
            _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.ItemHasAlreadyBeenSent);
            return;
        }

        Item? parent = _settingsService.GetItem(orderItem.ItemId);
        // Validity is a non-recursive group lookup through IsModifierValidForItem; the group id is
        // then fetched again through the two-argument overload for the request.
        bool isModifierValidForItem = IsModifierValidForItem(modifier, parent);
        if (!isModifierValidForItem)
        {
            _messageDialogService.PromptErrorAsync(
                string.Format(Resources.ButtonFunctions.ModifierInvalidForItem, modifier.Name, parent.Name));
            return;
        }

        Guid modifierGroupId = _modifierService
            .GetContainingModifierGroupForItem(modifier, parent);

        // The new modifier gets a fresh Guid, the settings item's name and price, and the current
        // modifier code, and it is tied to the order item through ParentEntryId.
        OrderItemModifier newModifier = new()
        {
            Description = modifier.Name,
            Id = Guid.NewGuid(),
            ItemId = modifier.Id,
            ModifierCodeId = _orderingUIState.ModifierCodeId,
            ModifierGroupId = modifierGroupId,
            ParentEntryId = orderItem.Id,
            Price = modifier.Price,
            Quantity = quantity
        };

        // Quantity is read from the UI state again, which gives the same value InvokeAsync passed
        // in as quantity.
        SubstituteModifiers change = new()
        {
            NewModifier = newModifier,
            OldModifierId = modifierId,
            OrderId = order.Id,
            OrderItemId = orderItem.Id,
            Quantity = _orderingUIState.Quantity
        };

        try
        {
            // Awaited so that an OrderingException from the service reaches the catch below.
            await _orderingService.SubstituteModifiersAsync(change);
        }
        catch (OrderingException ex)
        {
            _messageDialogService.PromptErrorAsync(ex.Message);
            return;
        }

        // After a successful substitution, the old modifier id is selected again on the order
        // item's view; a failure returns before this and before the UI state is reset.
        _orderingUIState.GetCurrentOrderView()
            .SetModifierSelection(orderItem.Id, modifierId, true, true, true);

        // Resetting the pending quantity to 1 and clearing the modifier code means the next button
        // press starts from defaults.
        _orderingUIState.Quantity = 1;
        _orderingUIState.ModifierCodeId = null;
    }

    private async Task HandleOrderModifiers(IOrder order, Item modifier,
        IOrderItem orderItem)
    {
        if (orderItem.IsSent)
        {
            _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.ItemHasAlreadyBeenSent);
            return;
        }

        Item? parent = _settingsService.GetItem(orderItem.ItemId);
        bool isModifierValidForItem = IsModifierValidForItem(modifier, parent);
        if (!isModifierValidForItem)
        {
            _messageDialogService.PromptErrorAsync(
                string.Format(Resources.ButtonFunctions.ModifierInvalidForItem, modifier.Name, parent.Name));
            return;
        }

        Guid modifierGroupId = _modifierService
            .GetContainingModifierGroupForItem(modifier, parent);

        // A one-element Details list is sent, so each press adds one modifier, with the same
        // fields as the substitution path.
        OrderModifiers change = new()
        {
            Details = new List<OrderItemModifier>()
            {
                new OrderItemModifier()
                    {
                        Description = modifier.Name,
                        Id = Guid.NewGuid(),
                        ItemId = modifier.Id,
                        ModifierCodeId = _orderingUIState.ModifierCodeId,
                        ModifierGroupId = modifierGroupId,
                        ParentEntryId = orderItem.Id,
                        Quantity = _orderingUIState.Quantity,
                        Price = modifier.Price
                    }
            },
            OrderId = order.Id,
        };

        // An exception from this call is not caught here; it leaves the UI state unreset and goes
        // up to InvokeAsync's caller.
        await _orderingService.OrderModifiersAsync(change);

        _orderingUIState.Quantity = 1;
        _orderingUIState.ModifierCodeId = null;
    }

    /// <summary>
    /// Returns true when the service reports a group of parent that contains modifier, which it
    /// signals with any id other than Guid.Empty. A new HashSet is passed on each call, and
    /// useRecursion keeps its default of false at both call sites.
    /// </summary>
    private bool IsModifierValidForItem(
        Item modifier, Item parent, bool useRecursion = false)
    {
        return _modifierService
            .GetContainingModifierGroupForItem(modifier, parent, new HashSet<ModifierGroup>(), useRecursion) != Guid.Empty;
    }
}
