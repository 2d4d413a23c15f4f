/*
 * Deletes each listed payment from an order and then reports PaymentsRemoved once for the whole
 * batch.
 */
using Dorroza.Ordering.State.Commands;
using System;

namespace Dorroza.Ordering.State.Handlers
{
    internal class DeletePaymentsFromOrderCommandHandler : OrderCommandHandler<DeletePaymentsFromOrderCommand>
    {
        public DeletePaymentsFromOrderCommandHandler(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override void HandleCommand(DeletePaymentsFromOrderCommand command, Order order)
        {
            // Payments are looked up and deleted one at a time, so an unknown id throws only after
            // the payments before it were removed.
            foreach (Guid paymentId in command.PaymentIds)
            {
                Payment payment = GetValidPayment(paymentId, order);

                order.DeletePayment(payment);
            }

            order.ReportChange(OrderChangedType.PaymentsRemoved);
        }
    }
}
