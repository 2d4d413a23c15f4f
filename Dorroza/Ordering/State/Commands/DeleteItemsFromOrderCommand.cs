/*
 * Lists the items to delete from one order; the list has no default and starts null.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(DeleteItemsFromOrderCommandValidator))]
public class DeleteItemsFromOrderCommand : OrderCommand
{
    public List<Guid> OrderItemIds { get; set; }
}
