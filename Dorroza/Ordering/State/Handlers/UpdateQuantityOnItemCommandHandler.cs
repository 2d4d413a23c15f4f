/*
 * Sets a new quantity on one order item found with GetValidOrderItem, then reports ItemUpdated.
 * The command's value is passed through as given.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class UpdateQuantityOnItemCommandHandler : OrderCommandHandler<UpdateQuantityOnItemCommand>
{
    public UpdateQuantityOnItemCommandHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    protected override void HandleCommand(UpdateQuantityOnItemCommand command, Order order)
    {
        GetValidOrderItem(command.OrderItemId, order).UpdateQuantity(command.Quantity);
        order.ReportChange(OrderChangedType.ItemUpdated);
    }
}
