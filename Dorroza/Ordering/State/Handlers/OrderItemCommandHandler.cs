/*
 * Adds a new item to an order and then raises the quantity sold of the Item found by the command's
 * ItemId.
 */
using Dorroza.Ordering.State.Commands;
using System;

namespace Dorroza.Ordering.State.Handlers
{
    internal class OrderItemCommandHandler : OrderCommandHandler<OrderItemCommand>
    {
        public OrderItemCommandHandler(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override void HandleCommand(OrderItemCommand command, IOrderingState state)
        {
            // Running the base first adds the order item and applies calculated changes; if that
            // throws, for instance on a duplicate entry, the quantity sold is left unchanged.
            base.HandleCommand(command, state);

            Item item = CommandHelper.GetValidItem(command.ItemId, state);

            item.AdjustQuantitySold(command.Quantity);
        }

        protected override void HandleCommand(OrderItemCommand command, Order order)
        {
            // The command's EntryId becomes the new item's id, so sending the same command twice
            // fails here instead of adding a second copy.
            if (order.GetItem(command.EntryId) != null)
            {
                throw new Dorroza.State.Commands.CommandException("Item already exists in order.");
            }

            var orderItem = new OrderItem(command.EntryId, command.ItemId, command.Quantity, command.Price,
                command.Description, command.Time, command.CourseId, command.Seat, order.DestinationId, command.MenuItemId);

            order.AddItem(orderItem);
            order.ReportChange(OrderChangedType.ItemOrdered);
        }
    }
}
