/*
 * Splits one sent item on the current order into a number of parts chosen by the user. The
 * selection must hold exactly one item that exists on the order, is not voided, is not already
 * split and has been sent; each failed rule shows its own error. After a part count of at least 2
 * is entered and an employee is found, the handler sizes the list of new entry ids for that count.
 * It then submits a SplitItemOnOrder request and shows any OrderingException as an error.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Services;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.Views.Components;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using static Dorroza.Shell.Resources;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

internal class SplitItemHandler : ButtonFunctionHandler {
    private readonly IMessageDialogService _messageDialogService;
    private readonly IInputDialogService _inputDialogService;
    private readonly IOrderingService _orderingService;
    private readonly IOrderingUIState _orderingUIState;
    private readonly ISettingsService _settingsService;
    private readonly IValidationHelper _validationHelper;

    public SplitItemHandler(
        IOrderingService orderingService,
        IOrderingUIState orderingUIState,
        IMessageDialogService messageDialogService,
        ISettingsService settingsService,
        IInputDialogService inputDialogService,
        IValidationHelper validationHelper)
        : base("SplitItem") {
        _inputDialogService = inputDialogService;
        _messageDialogService = messageDialogService;
        _orderingService = orderingService;
        _orderingUIState = orderingUIState;
        _settingsService = settingsService;
        _validationHelper = validationHelper;
    }

    protected override async Task<bool> InvokeAsync() {
        IOrder? order = _validationHelper.GetOrder(false, true);
        if (order is null) {
            return false;
        }
        // An empty selection and a selection of several items get separate errors before the item
        // itself is looked up.
        var selectedItems = _orderingUIState.GetCurrentOrderView().SelectedItems.Select(i => i.Id).ToList();
        if (selectedItems.Count == 0) {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.NoItemsSelected);
            return false;
        }
        if (selectedItems.Count > 1) {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.CanOnlySplitOneItemAtATime);
            return false;
        }
        IOrderItem? selectedItem = order.GetItem(selectedItems.First());
        if (selectedItem is null) {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.ItemNotFoundOnOrder);
            return false;
        }
        // The item checks run in the order voided, already split, not sent; an item that fails
        // more than one reports only the first.
        if (selectedItem.IsVoided) {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.CannotSplitVoidedItems);
            return false;
        }
        if (selectedItem.IsSplit) {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.CannotSplitIfAlreadySplit);
            return false;
        }
        if (!selectedItem.IsSent) {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.CanOnlySplitSentItems);
            return false;
        }
        // The keypad opens with 2 prefilled. An empty result is treated as a cancel and returns
        // false without an error.
        string numericString = await _inputDialogService.OpenNumericKeypadAsync(
            ButtonFunctions.SplitIntoHowManyParts,
            "2",
            NumericKeypadType.Integer,
            1,
            0,
            decimal.MaxValue);
        if (string.IsNullOrEmpty(numericString)) {
            return false;
        }
        // byte.TryParse rejects non-numeric text and anything above 255, and values below 2 are
        // rejected as well; all of these show the same two-or-more-parts error. For example, "1"
        // and "300" both fail.
        if (!byte.TryParse(numericString, out var splitCount) || splitCount < 2) {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.CanOnlySplitTwoOrMoreParts);
            return false;
        }
        IEmployee? employee = _validationHelper.GetEmployee();
        if (employee is null) {
            return false;
        }
        // ForItem yields an id list for the item. For counts above 2, (count - 2) more batches of
        // that size are appended, giving (count - 1) batches in all. Example: 3 ids and a split of
        // 4 add 3 × 2 = 6 ids, for 9 in total; a split of 2 keeps the original 3.
        var newEntryIds = IdGenerator.ForItem(selectedItem);
        if (splitCount > 2) {
            newEntryIds.AddRange(IdGenerator.Count(newEntryIds.Count * (splitCount - 2)));
        }
        // ApprovedByEmployeeId is left null, and SplitItemId is a new random Guid on every call.
        var splitItemOnOrder = new SplitItemOnOrder {
            ApprovedByEmployeeId = null,
            EmployeeId = employee.Id,
            NewEntryIds = newEntryIds,
            OrderId = order.Id,
            OrderItemId = selectedItem.Id,
            SplitCount = splitCount,
            SplitItemId = Guid.NewGuid(),
        };
        try {
            await _orderingService.SplitItemOnOrderAsync(splitItemOnOrder);
        } catch (OrderingException e) {
            await _messageDialogService.PromptErrorAsync(e.Message);
            return false;
        }
        return true;
    }
}
