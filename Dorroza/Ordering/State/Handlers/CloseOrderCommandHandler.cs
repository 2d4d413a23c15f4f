/*
 * Closes an order and then tidies its party: a queued party left with no open orders is removed
 * from its queue, and a party whose orders are all closed is itself closed at the command time.
 */
using Dorroza.Ordering.State.Commands;
using Dorroza.State.Commands;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Ordering.State.Handlers;

internal class CloseOrderCommandHandler
: OrderCommandHandler<CloseOrderCommand>
{
    public CloseOrderCommandHandler(IServiceProvider serviceProvider)
    : base(serviceProvider)
    {
    }

    protected override void HandleCommand(CloseOrderCommand command, IOrderingState state)
    {
        var order = GetValidOrder(command, state);

        // Closing an already closed order does nothing here, so neither the queue nor the party is
        // touched again.
        if (!order.IsClosed)
        {
            base.HandleCommand(command, state);

            var party = CommandHelper.GetValidParty(order.PartyId, state);

            if (party.QueueId.HasValue && !party.HasOpenOrders())
            {
                var queue = CommandHelper.GetValidQueue(party.QueueId.Value, state);
                queue.RemoveParty(party.Id);
            }

            if (party.AreAllOrdersClosed())
            {
                party.Close(command.Time);
            }
        }
    }

    /// <summary>
    /// The same guard is kept at the order level, so the order is closed and OrderClosed is
    /// reported only while it is still open.
    /// </summary>
    protected override void HandleCommand(CloseOrderCommand command, Order order)
    {
        if (!order.IsClosed)
        {
            order.Close(command.Time, command.EmployeeId);
            order.ReportChange(OrderChangedType.OrderClosed);
        }
    }
}
