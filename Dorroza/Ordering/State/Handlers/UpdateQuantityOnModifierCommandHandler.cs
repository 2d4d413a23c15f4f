/*
 * Sets the quantity of one modifier on one order item, resolving the item first and then the
 * modifier within it.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class UpdateQuantityOnModifierCommandHandler : OrderCommandHandler<UpdateQuantityOnModifierCommand>
{
    public UpdateQuantityOnModifierCommandHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    /// <summary>
    /// Changes one modifier's quantity and reports the modifiers as updated.
    /// </summary>
    protected override void HandleCommand(UpdateQuantityOnModifierCommand command, Order order)
    {
        OrderItem item = GetValidOrderItem(command.OrderItemId, order);
        // The modifier is looked up inside the item just resolved, so the item lookup must come
        // first.
        OrderItemModifier modifier = GetValidOrderItemModifier(command.ModifierId, item);
        modifier.UpdateQuantity(command.Quantity);
        order.ReportChange(OrderChangedType.ModifiersUpdated);
    }
}
