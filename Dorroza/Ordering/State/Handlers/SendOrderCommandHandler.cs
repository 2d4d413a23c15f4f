/*
 * Sends an order's items to a destination, limited to the listed ids when LimitItems is set, after
 * dropping items already sent, deleted or voided, then reports OrderSent.
 */
using Dorroza.Ordering.State.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.Ordering.State.Handlers
{
    internal class SendOrderCommandHandler : OrderCommandHandler<SendOrderCommand>
    {
        public SendOrderCommandHandler(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override void HandleCommand(SendOrderCommand command, Order order)
        {
            // ToList runs every lookup before anything is sent, so a failing lookup stops the send
            // with nothing changed.
            IEnumerable<OrderItem> orderItems = command.LimitItems ? command.OrderItemIds.Select(i => GetValidOrderItem(i, order)).ToList() : order.Items;

            orderItems = orderItems.Where(i => !i.IsSent && !i.IsDeleted && !i.IsVoided);
            order.Send(orderItems, command.DestinationId, command.Time);
            order.ReportChange(OrderChangedType.OrderSent);
        }
    }
}
