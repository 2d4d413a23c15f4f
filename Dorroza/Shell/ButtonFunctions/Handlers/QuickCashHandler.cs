/*
 * Pays the entire balance in cash and closes the order in one step. Inside a wait scope,
 * InvokeAsync checks for an order with a positive balance, an employee, the cash tender and the
 * employee's bank. It then adds a payment for the full balance, closes the order, notifies the
 * cash-drawer helper, shows the amount due and hands over to the post-close helper.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class QuickCashHandler : ButtonFunctionHandler
{
    private readonly IDeviceHost _deviceHost;
    private readonly IMessageDialogService _messageDialogService;
    private readonly IOrderingService _orderingService;
    private readonly IWaitService _waitService;
    private readonly IValidationHelper _validationHelper;
    private readonly IPostCloseHelper _postCloseHelper;
    private readonly ICashDrawerHelper _cashDrawerHelper;

    public QuickCashHandler(
        IOrderingService orderingService,
        IMessageDialogService messageDialogService,
        IDeviceHost deviceHost,
        IWaitService waitService,
        IValidationHelper validationHelper,
        IPostCloseHelper postCloseHelper,
        ICashDrawerHelper cashDrawerHelper)
        : base("QuickCash")
    {
        _deviceHost = deviceHost;
        _messageDialogService = messageDialogService;
        _orderingService = orderingService;
        _waitService = waitService;
        _validationHelper = validationHelper;
        _postCloseHelper = postCloseHelper;
        _cashDrawerHelper = cashDrawerHelper;
    }

    protected override async Task<bool> InvokeAsync()
    {
        using (await _waitService.StartWaitAsync())
        {
            IOrder? order = _validationHelper.GetOrder(false, true);
            if (order is null)
            {
                return false;
            }

            if (order.Balance <= 0.0m)
            {
                await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.NoBalanceDue);
                return false;
            }

            IEmployee? employee = _validationHelper.GetEmployee();
            if (employee is null)
            {
                return false;
            }

            TemporarySettings.Tender? tender = await _validationHelper.GetCashTenderAsync();
            if (tender is null)
            {
                return false;
            }

            IBank? bank = await _validationHelper.GetBankAsync(employee);
            if (bank is null)
            {
                return false;
            }

            // The balance is captured before the payment so the closing message shows the amount
            // paid; for example, 18.75 is shown in the current culture's currency format.
            decimal balanceDue = order.Balance;
            AddPaymentToOrder paymentRequest = new()
            {
                Amount = balanceDue,
                BankId = bank.Id,
                DeviceId = _deviceHost.Number,
                EmployeeId = employee.Id,
                OrderId = order.Id,
                PaymentId = Guid.NewGuid(),
                TenderId = tender.Id,
                Time = DateTimeOffset.Now,
                Tip = 0.0m
            };

            // The order of steps matters: payment, then close, then the drawer notification. Each
            // is awaited, so an exception stops all later steps.
            await _orderingService.AddPaymentToOrderAsync(paymentRequest);

            CloseOrder closeOrderRequest = new()
            {
                OrderId = order.Id,
                EmployeeId = employee.Id,
                Time = DateTimeOffset.Now
            };

            await _orderingService.CloseOrderAsync(closeOrderRequest);

            await _cashDrawerHelper.OrderClosedAsync(order.Id,
                employee.Id);

            // The prompt is awaited inside the wait scope, so the post-close step runs only after
            // the prompt task completes.
            await _messageDialogService.PromptAsync(
                $"{Resources.ButtonFunctions.AmountDue} {balanceDue:C}");

            // Called last, once the order has been closed and the prompt shown.
            _postCloseHelper.OrderClosed(order.Id, employee.Id);
        }
        return true;
    }
}
