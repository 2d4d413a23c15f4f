/*
 * Opens a new party together with its first order. It rejects an order id that already exists,
 * resolves the queue for non-tab commands that name one, builds the party and the order, stores
 * both in the state and queues the party last.
 */
using Dorroza.Ordering.State.Commands;
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class CreateOrderCommandHandler
: OrderingCommandHandler<CreateOrderCommand>
{
    protected override void HandleCommand(CreateOrderCommand command, IOrderingState state)
    {
        var existingOrder = state.GetOrder(command.OrderId);

        if (existingOrder is not null)
        {
            throw new CommandException("Order already exists.");
        }

        Queue? queue = null;

        if (!command.IsTab)
        {
            if (command.QueueId.HasValue)
            {
                queue = CommandHelper.GetValidQueue(command.QueueId.Value, state);
            }
        }

        // The party is built with command.OrderId as its id, and the order points back at
        // party.Id.
        var party = new Party(
            command.OrderId,
            command.QueueId,
            command.Name,
            command.IsTab,
            command.EmployeeId,
            command.DeviceId,
            command.Time);
        
        var order = new Order(
            command.OrderId,
            party.Id,
            command.Ordinal,
            command.Name,
            command.DestinationId,
            command.Time,
            command.EmployeeId,
            command.AreaId);

        party.AddOrder(order);

        var writeState = (IWritableOrderingState)state;
        writeState.AddParty(party);
        writeState.AddOrder(order);
        
        // Tabs never join a queue here even when QueueId is set, though the party still stores
        // that QueueId.
        if (queue is not null)
        {
            queue.AddParty(party);
        }
    }
}
