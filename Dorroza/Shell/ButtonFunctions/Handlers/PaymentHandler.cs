/*
 * Applies a payment in a chosen tender to the current order when a payment button is pressed, all
 * under a wait indicator. InvokeAsync checks in turn for an order, a positive balance, an
 * employee, the tender and the employee's bank, and stops with false at the first one that is
 * missing. It then sends an AddPaymentToOrder request and passes the new payment id to the
 * cash-drawer helper.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class PaymentHandler
    : ButtonFunctionHandler<PaymentParameters>
{
    private readonly IDeviceHost _deviceHost;
    private readonly IMessageDialogService _messageDialogService;
    private readonly IOrderingService _orderingService;
    private readonly IWaitService _waitService;
    private readonly IValidationHelper _validationHelper;
    private readonly ICashDrawerHelper _cashDrawerHelper;

    public PaymentHandler(
        IOrderingService orderingService,
        IMessageDialogService messageDialogService,
        IDeviceHost deviceHost,
        IWaitService waitService,
        IValidationHelper validationHelper,
        ICashDrawerHelper cashDrawerHelper)
        : base("Payment")
    {
        _deviceHost = deviceHost;
        _messageDialogService = messageDialogService;
        _orderingService = orderingService;
        _waitService = waitService;
        _validationHelper = validationHelper;
        _cashDrawerHelper = cashDrawerHelper;
    }

    protected override async Task<bool> InvokeAsync(PaymentParameters functionParameters)
    {
        // The wait scope covers the checks and both service calls, and it is disposed on every
        // return path, including the early ones.
        using (await _waitService.StartWaitAsync())
        {
            IOrder? order = _validationHelper.GetOrder(false, true);
            if (order is null)
            {
                return false;
            }

            // A zero or negative balance means nothing is owed; for example, a balance of 0.00
            // shows the no-balance-due error.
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

            TemporarySettings.Tender? tender = await _validationHelper.GetTenderAsync(functionParameters.TenderId);
            if (tender is null)
            {
                return false;
            }

            // The amount is chosen in this order: the button's Amount, then the tender's fixed
            // Amount, then the whole balance. For example, with no button amount, no tender amount
            // and a 12.50 balance, the payment is 12.50.
            decimal? paymentAmount = functionParameters.Amount;
            if (paymentAmount is null)
            {
                paymentAmount = tender.Amount ?? order.Balance;
            }

            IBank? bank = await _validationHelper.GetBankAsync(employee);
            if (bank is null)
            {
                return false;
            }

            // The payment id is generated here so the same id can be given to the cash-drawer
            // helper afterwards; the tender comes from the button's parameters, and the tip is
            // always zero.
            AddPaymentToOrder addPayment = new()
            {
                Amount = paymentAmount.Value,
                BankId = bank.Id,
                DeviceId = _deviceHost.Number,
                EmployeeId = employee.Id,
                OrderId = order.Id,
                PaymentId = Guid.NewGuid(),
                TenderId = functionParameters.TenderId,
                Time = DateTimeOffset.Now,
                Tip = 0.0m
            };

            await _orderingService.AddPaymentToOrderAsync(addPayment);

            // Runs only after AddPaymentToOrderAsync has completed without throwing.
            await _cashDrawerHelper.PaymentAppliedAsync(order.Id,
                addPayment.PaymentId);
        }

        return true;
    }
}
