/*
 * Opens a table by seating a new party there and creating that party's first order, then adds both
 * to the writable state.
 */
using Dorroza.Ordering.State.Commands;
using System.Collections.Generic;

namespace Dorroza.Ordering.State.Handlers
{
    internal class OpenTableCommandHandler : OrderingCommandHandler<OpenTableCommand>
    {
        protected override void HandleCommand(OpenTableCommand command, IOrderingState state)
        {
            CommandHelper.SeatPartyAtTable(command.TableId, command.PartyId, state);

            // The cast throws InvalidCastException when the state does not implement
            // IWritableOrderingState, and by then the party is already seated at the table.
            var writableState = (IWritableOrderingState)state;
            var order = new Order(command.PartyId, command.PartyId, 0, string.Empty, command.DestinationId,
                command.Time, command.EmployeeId, command.AreaId);
            var tableIds = new List<System.Guid> { command.TableId };
            var party = new Party(command.PartyId, string.Empty, command.PartySize, tableIds, command.EmployeeId,
                command.DeviceId, command.Time);

            // The order is attached to the party before either is added to the state.
            party.AddOrder(order);
            writableState.AddParty(party);
            writableState.AddOrder(order);
        }
    }
}
