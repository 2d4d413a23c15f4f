/*
 * Releases held items on an order, either every item when AllItems is set or only the listed ones,
 * then reports ItemUpdated.
 */
using Dorroza.Ordering.State.Commands;
using System;
using System.Linq;

namespace Dorroza.Ordering.State.Handlers
{
    internal class ReleaseItemsOnOrderCommandHandler : OrderCommandHandler<ReleaseItemsOnOrderCommand>
    {
        public ReleaseItemsOnOrderCommandHandler(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override void HandleCommand(ReleaseItemsOnOrderCommand command, Order order)
        {
            // Select is deferred, so each lookup runs only as the loop reaches it, after the
            // earlier items have already been released.
            var orderItems = command.AllItems ? order.Items : command.OrderItemIds.Select(i => GetValidOrderItem(i, order));

            foreach (OrderItem orderItem in orderItems)
            {
                orderItem.Release();
            }
            order.ReportChange(OrderChangedType.ItemUpdated);
        }
    }
}
