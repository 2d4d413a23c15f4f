/*
 * Names one order item and the modifiers to delete from it; the id list starts null.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(DeleteModifiersFromOrderCommandValidator))]
public class DeleteModifiersFromOrderCommand : OrderCommand
{
    public List<Guid> ModifierIds { get; set; }
    public Guid OrderItemId { get; set; }
}
