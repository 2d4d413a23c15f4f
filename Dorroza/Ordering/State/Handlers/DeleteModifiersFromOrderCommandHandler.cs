/*
 * Removes a listed set of modifiers from one item of an order, then reports a single
 * ModifiersRemoved change for the order.
 */
using Dorroza.Ordering.State.Commands;
using Dorroza.State.Commands;
using System;

namespace Dorroza.Ordering.State.Handlers
{
    internal class DeleteModifiersFromOrderCommandHandler : OrderCommandHandler<DeleteModifiersFromOrderCommand>
    {
        public DeleteModifiersFromOrderCommandHandler(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override void HandleCommand(DeleteModifiersFromOrderCommand command, Order order)
        {
            OrderItem orderItem = (OrderItem)order.GetItem(command.OrderItemId);

            // A missing item stops the command with a CommandException before any modifier is
            // touched.
            if (orderItem is null)
            {
                throw new CommandException("Item not found on order.");
            }

            // Each id is checked just before its modifier is deleted, so an unknown id throws
            // after the earlier modifiers are already gone.
            foreach (Guid orderItemModifierId in command.ModifierIds)
            {
                OrderItemModifier orderItemModifier = GetValidOrderItemModifier(orderItemModifierId, orderItem);

                orderItem.DeleteModifier(orderItemModifier);
            }

            order.ReportChange(OrderChangedType.ModifiersRemoved);
        }
    }
}
