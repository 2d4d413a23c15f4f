/*
 * Removes the listed items from an order. Sent items are voided with the reason, employees, time
 * and bank. Unsent items are deleted outright, and items that are already deleted or voided are
 * left alone. A single ItemsVoided change is reported after the loop.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class VoidItemsFromOrderCommandHandler : OrderCommandHandler<VoidItemsFromOrderCommand>
{
    public VoidItemsFromOrderCommandHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    protected override void HandleCommand(VoidItemsFromOrderCommand command, Order order)
    {
        foreach (Guid orderItemId in command.OrderItemIds)
        {
            OrderItem orderItem = GetValidOrderItem(orderItemId, order);
            // Skipping items that were already handled makes a repeated id in the list harmless.
            if (!orderItem.IsDeleted && !orderItem.IsVoided)
            {
                if (orderItem.IsSent)
                {
                    //Void
                    orderItem.Void(
                        command.VoidReasonId,
                        command.EmployeeId,
                        command.ApprovedByEmployeeId,
                        command.Time,
                        command.BankId
                    );
                }
                else
                {
                    //Delete
                    orderItem.Delete();
                }
            }
        }

        // This is reported even when every listed item was skipped.
        order.ReportChange(OrderChangedType.ItemsVoided);
    }
}
