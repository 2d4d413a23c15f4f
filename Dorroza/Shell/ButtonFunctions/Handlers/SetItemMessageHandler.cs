/*
 * Sets the message on the working item of the current order. A message configured in the button
 * parameters is used as is. When it is null or empty, the user types one on a keyboard prompt that
 * is prefilled with the item's current message. The result is sent to the ordering service in a
 * SetMessageOnItem request, and the method returns true.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Services;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.UI;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using static Dorroza.Shell.Resources;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

internal class SetItemMessageHandler : ButtonFunctionHandler<SetItemMessageParameters> {
    private readonly IInputDialogService _inputDialogService;
    private readonly IMessageDialogService _messageDialogService;
    private readonly IOrderingService _orderingService;
    private readonly IOrderingUIState _orderingUIState;
    private readonly IValidationHelper _validationHelper;

    public SetItemMessageHandler(
        IOrderingService orderingService,
        IOrderingUIState orderingUIState,
        IMessageDialogService messageDialogService,
        IInputDialogService inputDialogService,
        IValidationHelper validationHelper)
        : base("SetItemMessage") {
        _inputDialogService = inputDialogService;
        _messageDialogService = messageDialogService;
        _orderingService = orderingService;
        _orderingUIState = orderingUIState;
        _validationHelper = validationHelper;
    }

    protected override async Task<bool> InvokeAsync(SetItemMessageParameters functionParameters) {
        IOrder? order = _validationHelper.GetOrder(false, true);
        if (order is null) {
            return false;
        }
        // A missing working item is reported as ItemNotFoundOnOrder and ends the call with false.
        IOrderItem? orderItem = _validationHelper.GetWorkingItem(TargetItemOptions.None);
        if (orderItem is null) {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.ItemNotFoundOnOrder);
            return false;
        }
        string message = functionParameters.Message;
        // The prompt shows the existing message, or empty text when that is null. It keeps the
        // typed case, allows an empty entry and caps input at 128 characters. Whatever it returns
        // is sent without further checks, so an empty result also goes to the service.
        if (string.IsNullOrEmpty(message)) {
            message = await _inputDialogService.OpenKeyboardAsync(
                ButtonFunctions.ItemMessage,
                orderItem.Message ?? string.Empty,
                titleCase: false,
                required: false,
                maxLength: 128);
        }
        var setMessageOnItem = new SetMessageOnItem {
            Message = message,
            OrderId = order.Id,
            OrderItemId = orderItem.Id,
        };
        // Service exceptions are not caught here, so they reach the caller.
        await _orderingService.SetMessageOnItemAsync(setMessageOnItem);
        return true;
    }
}
