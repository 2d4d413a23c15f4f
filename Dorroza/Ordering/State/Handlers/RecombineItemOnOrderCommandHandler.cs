/*
 * Merges pieces of an item back into one: the first detail's item survives and takes the summed
 * prices, and the items named by the other details are deleted from their orders.
 */
using Dorroza.Ordering.State.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.Ordering.State.Handlers
{
    internal class RecombineItemOnOrderCommandHandler : OrdersCommandHandler<RecombineItemOnOrderCommand>
    {
        public RecombineItemOnOrderCommandHandler(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override void HandleCommand(RecombineItemOnOrderCommand command, IDictionary<Guid, Order> orders, IOrderingState state)
        {
            var orderItems = new List<OrderItem>();

            // All lookups run before any change, so a failing one leaves every order untouched.
            foreach (RecombineItemCommandDetail detail in command.Details)
            {
                orderItems.Add(CommandHelper.GetValidOrderItem(detail.OrderItemId, orders[detail.OrderId]));
            }

            // Only the direct modifiers of each item are gathered; nested modifiers are not
            // included in the sums.
            List<OrderItemModifier> modifiers = orderItems.SelectMany(i => i.Modifiers).ToList();

            for (int i = 0; i < command.Details.Count; i++)
            {
                Order order = orders[command.Details[i].OrderId];
                var orderItem = order.GetItem(command.Details[i].OrderItemId) as OrderItem;

                if (i == 0)
                {
                    orderItem.Recombine();
                    // Example: pieces priced 4.00, 4.00 and 4.50 leave the surviving item at
                    // 12.50; the sum is taken before UpdatePrice runs, so the survivor's own old
                    // price counts.
                    orderItem.UpdatePrice(orderItems.Sum(j => j.Price));
                    foreach (var orderItemModifier in orderItem.Modifiers)
                    {
                        // Each surviving modifier receives the total of every gathered modifier
                        // sharing its SplitModifierId, its own price included.
                        orderItemModifier.UpdatePrice(modifiers.Where(j => j.SplitModifierId == orderItemModifier.SplitModifierId).Sum(j => j.Price));
                    }
                }
                else
                {
                    order.DeleteItem(orderItem);
                }

                // The report runs once per detail, so an order named by several details reports
                // ItemRecombined several times.
                order.ReportChange(OrderChangedType.ItemRecombined);
            }
        }

        private List<OrderItemModifier> CopyModifiers(Guid parentEntryId, IEnumerable<OrderItemModifier> modifiers, List<Guid> newEntryIds,
            ref int newEntryIdIndex)
        {
            var newModifiers = new List<OrderItemModifier>();

            foreach (OrderItemModifier modifier in modifiers)
            {
                Guid newEntryId = newEntryIds[newEntryIdIndex++];
                var newModifier = new OrderItemModifier(newEntryId, modifier.ItemId, modifier.ModifierCodeId,
                    modifier.ModifierGroupId, parentEntryId, modifier.Description, modifier.Quantity, modifier.Price,
                    CopyModifiers(newEntryId, modifier.Modifiers, newEntryIds, ref newEntryIdIndex));

                newModifiers.Add(newModifier);
            }

            return newModifiers;
        }
    }
}
