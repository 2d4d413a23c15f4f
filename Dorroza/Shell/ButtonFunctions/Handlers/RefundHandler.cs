/*
 * Marks the current order as a refund order after the user picks a refund reason. Orders that have
 * been sent at least once are refused. The refund reasons from settings are offered as buttons
 * sorted by name, and the chosen reason's id goes into a MakeOrderRefund request. An
 * OrderingException from the service is shown as an error and returns false.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Site;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Views.Components;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class RefundHandler
    : ButtonFunctionHandler
{
    private readonly IMessageDialogService _messageDialogService;
    private readonly IInputDialogService _inputDialogService;
    private readonly IOrderingService _orderingService;
    private readonly ISettingsService _settingsService;
    private readonly IWaitService _waitService;
    private readonly IValidationHelper _validationHelper;

    public RefundHandler(
        IOrderingService orderingService,
        IMessageDialogService messageDialogService,
        IInputDialogService inputDialogService,
        ISettingsService settingsService,
        IWaitService waitService,
        IValidationHelper validationHelper)
        : base("MakeOrderRefund")
    {
        _inputDialogService = inputDialogService;
        _messageDialogService = messageDialogService;
        _orderingService = orderingService;
        _settingsService = settingsService;
        _waitService = waitService;
        _validationHelper = validationHelper;
    }

    protected override async Task<bool> InvokeAsync()
    {
        IOrder? order = _validationHelper.GetOrder(false, true);
        if (order is null)
        {
            return false;
        }

        // A SendCount of 1 or more blocks the refund.
        if (order.SendCount > 0)
        {
            await _messageDialogService
                .PromptErrorAsync(Resources.ButtonFunctions.SentOrdersCannotBeSetRefundOrder);

            return false;
        }

        List<ButtonChoice> buttons = new List<ButtonChoice>();

        using (await _waitService.StartWaitAsync())
        {
            // Reasons are sorted by Name, and each button's Tag holds the reason object itself.
            foreach (RefundReason tempRefundReason in
                     _settingsService.GetRefundReasons().OrderBy(i => i.Name))
            {
                buttons.Add(new ButtonChoice
                {
                    Label = tempRefundReason.Name,
                    Tag = tempRefundReason
                });
            }
        }

        // The prompt is opened only after the first wait scope has been disposed.
        object? button = await
            _inputDialogService.OpenButtonPromptAsync(
                Resources.ButtonFunctions.SelectRefundReason, buttons);

        // A null result ends the action with false and sends no request.
        if (button is null)
        {
            return false;
        }

        // The result is cast to RefundReason to get its Id, matching the object placed in each
        // button's Tag.
        Guid refundReasonId = (button as RefundReason)!.Id;

        MakeOrderRefund changeRequest = new()
        {
            OrderId = order.Id,
            RefundReasonId = refundReasonId
        };

        try
        {
            // A second wait scope covers only the service call, and it is disposed before the
            // catch runs.
            using (await _waitService.StartWaitAsync())
            {
                await _orderingService.MakeOrderRefundAsync(changeRequest);
            }
        }
        catch (OrderingException ex)
        {
            await _messageDialogService.PromptErrorAsync(ex.Message);
            return false;
        }

        return true;
    }
}
