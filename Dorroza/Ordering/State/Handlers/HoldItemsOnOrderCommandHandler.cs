/*
 * Puts each listed item of an order on hold, all with the command's single hold time and delay in
 * minutes, then reports one ItemUpdated change.
 */
using Dorroza.Ordering.State.Commands;
using System;

namespace Dorroza.Ordering.State.Handlers
{
    internal class HoldItemsOnOrderCommandHandler : OrderCommandHandler<HoldItemsOnOrderCommand>
    {
        public HoldItemsOnOrderCommandHandler(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override void HandleCommand(HoldItemsOnOrderCommand command, Order order)
        {
            foreach (var orderItemId in command.OrderItemIds)
            {
                // Lookup and hold alternate, so a failure partway through leaves the earlier items
                // already held.
                OrderItem orderItem = GetValidOrderItem(orderItemId, order);
                orderItem.Hold(command.HoldTime, command.DelayMinutes);
            }
            order.ReportChange(OrderChangedType.ItemUpdated);
        }
    }
}
