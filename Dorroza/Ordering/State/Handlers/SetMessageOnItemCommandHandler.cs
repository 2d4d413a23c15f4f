/*
 * Sets the message on one item of an order and reports ItemUpdated; the item is found through the
 * base class lookup before the message changes.
 */
using Dorroza.Ordering.State.Commands;
using System;

namespace Dorroza.Ordering.State.Handlers
{
    internal class SetMessageOnItemCommandHandler : OrderCommandHandler<SetMessageOnItemCommand>
    {
        public SetMessageOnItemCommandHandler(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override void HandleCommand(SetMessageOnItemCommand command, Order order)
        {
            OrderItem orderItem = GetValidOrderItem(command.OrderItemId, order);

            orderItem.UpdateMessage(command.Message);
            order.ReportChange(OrderChangedType.ItemUpdated);
        }
    }
}
