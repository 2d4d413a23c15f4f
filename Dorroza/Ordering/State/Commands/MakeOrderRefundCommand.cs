/*
 * Requests a refund of one order and carries only a reason id beyond OrderId.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(MakeOrderRefundCommandValidator))]
public class MakeOrderRefundCommand : OrderCommand
{
    public Guid RefundReasonId { get; set; }
}
