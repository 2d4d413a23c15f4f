/*
 * Moves one order item to another seat after finding it with GetValidOrderItem, then reports
 * ItemUpdated. The seat value is passed through unchanged.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class UpdateSeatOnItemCommandHandler : OrderCommandHandler<UpdateSeatOnItemCommand>
{
    public UpdateSeatOnItemCommandHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    protected override void HandleCommand(UpdateSeatOnItemCommand command, Order order)
    {
        GetValidOrderItem(command.OrderItemId, order).UpdateSeat(command.Seat);
        order.ReportChange(OrderChangedType.ItemUpdated);
    }
}
