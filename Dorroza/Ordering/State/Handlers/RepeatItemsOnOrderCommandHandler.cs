/*
 * Repeats listed items on an order by adding copies with fresh ids. Ids are taken in order from
 * the command's NewEntryIds through one shared index, first for each copied item and then for its
 * direct modifiers, so the list needs one id per item plus one per modifier.
 */
using Dorroza.Ordering.State.Commands;
using System;
using System.Collections.Generic;

namespace Dorroza.Ordering.State.Handlers
{
    internal class RepeatItemsOnOrderCommandHandler : OrderCommandHandler<RepeatItemsOnOrderCommand>
    {
        public RepeatItemsOnOrderCommandHandler(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override void HandleCommand(RepeatItemsOnOrderCommand command, Order order)
        {
            int newEntryIdIndex = 0;

            foreach (Guid orderItemId in command.OrderItemIds)
            {
                OrderItem copyFromItem = GetValidOrderItem(orderItemId, order);
                OrderItem newItem = DuplicateItem(copyFromItem, command.NewEntryIds, ref newEntryIdIndex);

                order.AddItem(newItem);
            }

            order.ReportChange(OrderChangedType.ItemOrdered);
        }

        private static OrderItem DuplicateItem(OrderItem orderItem, List<Guid> newEntryIds, ref int newEntryIdIndex)
        {
            // The per-unit figure is passed on with the original quantity: an item priced 12.00
            // with quantity 3 is copied with 4.00.
            decimal newPrice = orderItem.Price / (decimal)orderItem.Quantity;
            var newOrderItem = new OrderItem(newEntryIds[newEntryIdIndex++], orderItem.ItemId, orderItem.Quantity, newPrice,
                orderItem.Description, orderItem.OrderedTime, orderItem.CourseId, orderItem.Seat, orderItem.DestinationId, orderItem.MenuItemId);

            // Only direct modifiers are copied, and the copies get no child modifiers.
            foreach (OrderItemModifier modifier in orderItem.Modifiers)
            {
                // Modifier prices are divided the same way, and each copy takes the new item's id
                // as its parent.
                decimal modifierNewPrice = modifier.Price / (decimal)modifier.Quantity;
                var newModifier = new OrderItemModifier(newEntryIds[newEntryIdIndex++], modifier.ItemId, modifier.ModifierCodeId,
                    modifier.ModifierGroupId, newOrderItem.Id, modifier.Description, modifier.Quantity, modifierNewPrice);

                newOrderItem.AddModifier(newModifier);
            }

            return newOrderItem;
        }
    }
}
