/*
 * Lists the payments to delete from one order; the list has no default and starts null.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(DeletePaymentsFromOrderCommandValidator))]
public class DeletePaymentsFromOrderCommand : OrderCommand
{
    public List<Guid> PaymentIds { get; set; }
}
