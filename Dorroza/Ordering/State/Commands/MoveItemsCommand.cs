/*
 * Moves order items between orders, with one detail for each source and target pair.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(MoveItemsCommandValidator))]
public class MoveItemsCommand : OrdersCommand
{
    public Guid AreaId { get; set; }
    public List<MoveItemsCommandDetail> Details { get; set; }
    public Guid EmployeeId { get; set; }
    public DateTimeOffset Time { get; set; }

    /// <summary>
    /// Gives every source, then each target that already exists. For details A→B and C→new, the
    /// result is A, C, B.
    /// </summary>
    public override IEnumerable<Guid> OrderIds =>
        Details.Select((MoveItemsCommandDetail i) => i.FromOrderId)
        .Union(Details.Where((MoveItemsCommandDetail i) => !i.CreateOrder).Select((MoveItemsCommandDetail i) => i.ToOrderId))
        .Distinct();
}
