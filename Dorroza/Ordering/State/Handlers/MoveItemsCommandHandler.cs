/*
 * Moves items between orders that are held in one dictionary, creating the target order when a
 * detail asks for it. For each detail, every item is added to the target and then deleted from the
 * source, and both orders report ItemUpdated. Orders created here go into the same dictionary, so
 * later details and the base handler's calculated changes can reach them.
 */
using Dorroza.Ordering.State.Commands;
using System;
using System.Collections.Generic;

namespace Dorroza.Ordering.State.Handlers
{
    internal class MoveItemsCommandHandler : OrdersCommandHandler<MoveItemsCommand>
    {
        public MoveItemsCommandHandler(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override void HandleCommand(MoveItemsCommand command, IDictionary<Guid, Order> orders, IOrderingState state)
        {
            foreach (MoveItemsCommandDetail detail in command.Details)
            {
                // The indexer throws KeyNotFoundException when FromOrderId is not among the orders
                // loaded for the command.
                Order fromOrder = orders[detail.FromOrderId];
                Order toOrder = GetToOrder(detail, fromOrder, command, orders, state);

                foreach (Guid orderItemId in detail.OrderItemIds)
                {
                    OrderItem item = CommandHelper.GetValidOrderItem(orderItemId, fromOrder);

                    toOrder.AddItem(item);
                    fromOrder.DeleteItem(item);
                }

                fromOrder.ReportChange(OrderChangedType.ItemUpdated);
                toOrder.ReportChange(OrderChangedType.ItemUpdated);
            }
        }

        private Order GetToOrder(MoveItemsCommandDetail detail, IOrder fromOrder, MoveItemsCommand command, IDictionary<Guid, Order> orders, IOrderingState state)
        {
            if (detail.CreateOrder)
            {
                // A second detail naming the same new order reuses the one the first detail
                // created instead of adding it twice.
                if (!orders.TryGetValue(detail.ToOrderId, out Order toOrder))
                {
                    Party party = CommandHelper.GetValidParty(fromOrder.PartyId, state);
                    // Numbering follows the party's current order count, so a party holding 2
                    // orders gives the new one number 3.
                    int orderNumber = party.Orders.Count + 1;
                    toOrder = CommandHelper.AddOrderToParty(state, party, command.EmployeeId, detail.ToOrderId, fromOrder.DestinationId,
                        command.Time, orderNumber, command.AreaId);
                    orders.Add(toOrder.Id, toOrder);
                }

                return toOrder;
            }
            else
            {
                // Without CreateOrder, the target must already be in the dictionary, or the
                // indexer throws KeyNotFoundException.
                return orders[detail.ToOrderId];
            }
        }
    }
}
