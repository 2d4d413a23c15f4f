/*
 * Carries the items to hold on one order, the hold time and an optional delay in minutes. Because
 * the delay is a byte, it can be at most 255.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(HoldItemsOnOrderCommandValidator))]
public class HoldItemsOnOrderCommand : OrderCommand
{
    public byte? DelayMinutes { get; set; }
    public DateTimeOffset HoldTime { get; set; }
    public List<Guid> OrderItemIds { get; set; }
}
