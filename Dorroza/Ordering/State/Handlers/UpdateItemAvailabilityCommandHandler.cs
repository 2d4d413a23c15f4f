/*
 * Sets the available quantity on state items, one item per detail, each found with
 * CommandHelper.GetValidItem. Details run in list order, so a later detail for the same item
 * overwrites an earlier one.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class UpdateItemAvailabilityCommandHandler : OrderingCommandHandler<UpdateItemAvailabilityCommand>
{
    protected override void HandleCommand(UpdateItemAvailabilityCommand command, IOrderingState state)
    {
        foreach (ItemAvailabilityCommandDetail detail in command.Details)
        {
            var item = CommandHelper.GetValidItem(detail.ItemId, state);
            item.UpdateQuantityAvailable(detail.QuantityAvailable);
        }
    }
}
