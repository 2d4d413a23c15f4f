/*
 * Sets an order to refund with the command's refund reason id and reports OrderSetToRefund; any
 * calculated changes on the command are applied afterwards by the base handler.
 */
using Dorroza.Ordering.State.Commands;
using System;

namespace Dorroza.Ordering.State.Handlers
{
    internal class MakeOrderRefundCommandHandler : OrderCommandHandler<MakeOrderRefundCommand>
    {
        public MakeOrderRefundCommandHandler(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override void HandleCommand(MakeOrderRefundCommand command, Order order)
        {
            order.MakeRefund(command.RefundReasonId);
            order.ReportChange(OrderChangedType.OrderSetToRefund);
        }
    }
}
