/*
 * Swaps some or all of one modifier on an order item for a new modifier built from the command,
 * then reports ModifiersUpdated.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class SubstituteModifiersCommandHandler : OrderCommandHandler<SubstituteModifiersCommand>
{
    public SubstituteModifiersCommandHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    protected override void HandleCommand(SubstituteModifiersCommand command, Order order)
    {
        OrderItem item = GetValidOrderItem(command.OrderItemId, order);

        OrderItemModifier oldModifier = GetValidOrderItemModifier(command.OldModifierId, item);
        // The old modifier is removed when the substituted quantity covers it and is only reduced
        // otherwise. With an old quantity of 3, a command quantity of 2 leaves 1, while 3 or 5
        // deletes it.
        if (command.Quantity >= oldModifier.Quantity)
        {
            item.DeleteModifier(oldModifier);
        }
        else
        {
            oldModifier.DecrementQuantity(command.Quantity);
        }
        CommandOrderItemModifier newModifierCommand = command.NewModifier;
        // The new modifier takes the command's own quantity and ParentEntryId, and only the
        // top-level fields are used; Details is not read here.
        OrderItemModifier newModifier = new(
            newModifierCommand.Id,
            newModifierCommand.ItemId,
            newModifierCommand.ModifierCodeId,
            newModifierCommand.ModifierGroupId,
            newModifierCommand.ParentEntryId,
            newModifierCommand.Description,
            newModifierCommand.Quantity,
            newModifierCommand.Price
        );
        item.AddModifier(newModifier);

        order.ReportChange(OrderChangedType.ModifiersUpdated);
    }
}
