/*
 * Recombines items that may lie on several orders, with one detail for each item.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(RecombineItemOnOrderCommandValidator))]
public class RecombineItemOnOrderCommand : OrdersCommand
{
    public Guid? ApprovedByEmployeeId { get; set; }
    public Guid EmployeeId { get; set; }
    public List<RecombineItemCommandDetail> Details { get; set; } = new();
    /// <summary>
    /// Gives each distinct order in first-seen order. The event processor calls First() on this, so
    /// at least one detail is needed.
    /// </summary>
    public override IEnumerable<Guid> OrderIds => Details.Select((RecombineItemCommandDetail i) => i.OrderId).Distinct();
}
