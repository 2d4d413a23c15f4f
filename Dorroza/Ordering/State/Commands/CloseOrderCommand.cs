/*
 * Carries the time and an optional employee for closing one order named by the inherited OrderId.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(CloseOrderCommandValidator))]
public class CloseOrderCommand : OrderCommand
{
    public Guid? EmployeeId { get; set; }
    public DateTimeOffset Time { get; set; }
}
