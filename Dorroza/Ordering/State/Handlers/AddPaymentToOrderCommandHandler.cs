/*
 * Records a cash payment on an order: the command's payment, tender, amount, tip, time, employee
 * and bank ids go into a new CashPayment, which is added to the order before a PaymentAdded change
 * is reported.
 */
using Dorroza.Ordering.State.Commands;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Ordering.State.Handlers;

internal class AddPaymentToOrderCommandHandler
: OrderCommandHandler<AddPaymentToOrderCommand>
{
    public AddPaymentToOrderCommandHandler(IServiceProvider serviceProvider)
    : base(serviceProvider)
    {
    }

    protected override void HandleCommand(AddPaymentToOrderCommand command, Order order)
    {
        var payment = new CashPayment(
            command.PaymentId,
            command.TenderId,
            command.Amount,
            command.Tip,
            command.Time,
            command.EmployeeId,
            command.BankId);

        order.AddPayment(payment);
        order.ReportChange(OrderChangedType.PaymentAdded);
    }
}
