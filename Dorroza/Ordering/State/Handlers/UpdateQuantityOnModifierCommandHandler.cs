using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class UpdateQuantityOnModifierCommandHandler : OrderCommandHandler<UpdateQuantityOnModifierCommand>
{
    public UpdateQuantityOnModifierCommandHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    /// <summary>
    /// Unlike the other item handlers, this one reports no order change after updating the modifier
    /// quantity.
    /// </summary>
    protected override void HandleCommand(UpdateQuantityOnModifierCommand command, Order order)
    {
        OrderItem item = GetValidOrderItem(command.OrderItemId, order);
        OrderItemModifier modifier = GetValidOrderItemModifier(command.ModifierId, item);
        modifier.UpdateQuantity(command.Quantity);
    }
}
