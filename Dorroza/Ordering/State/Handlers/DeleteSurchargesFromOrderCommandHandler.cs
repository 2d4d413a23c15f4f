/*
 * Deletes each listed surcharge of an order and reports SurchargesRemoved once for the whole
 * batch.
 */
using Dorroza.Ordering.State.Commands;
using System;

namespace Dorroza.Ordering.State.Handlers
{
    internal class DeleteSurchargesFromOrderCommandHandler : OrderCommandHandler<DeleteSurchargesFromOrderCommand>
    {
        public DeleteSurchargesFromOrderCommandHandler(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override void HandleCommand(DeleteSurchargesFromOrderCommand command, Order order)
        {
            foreach (Guid surchargeId in command.SurchargeIds)
            {
                OrderSurcharge surcharge = GetValidSurcharge(surchargeId, order);

                // Deletion is asked of the surcharge object itself rather than of the order, and
                // an unknown id throws after earlier surcharges were deleted.
                surcharge.Delete();
            }

            order.ReportChange(OrderChangedType.SurchargesRemoved);
        }
    }
}
