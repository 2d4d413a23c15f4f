/*
 * Carries an AllItems flag and an optional list of item ids for releasing held items on one order.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(ReleaseItemsOnOrderCommandValidator))]
public class ReleaseItemsOnOrderCommand : OrderCommand
{
    public bool AllItems { get; set; }
    public Guid EmployeeId { get; set; }
    public List<Guid>? OrderItemIds { get; set; }
}
