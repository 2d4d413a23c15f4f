/*
 * Carries the data for recording one payment against an order: the amount, tip, tender, bank,
 * employee and time, under the inherited OrderId.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(AddPaymentToOrderCommandValidator))]
public class AddPaymentToOrderCommand : OrderCommand
{
    public decimal Amount { get; set; }
    public Guid EmployeeId { get; set; }
    public Guid PaymentId { get; set; }
    public Guid TenderId { get; set; }
    public Guid BankId { get; set; }
    public DateTimeOffset Time { get; set; }
    public decimal Tip { get; set; }
}
