/*
 * Moves a party to new tables: tables it held are closed, the command's tables are seated with it,
 * and the party records the new list before reporting PartyMoved.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers
{
    internal class MovePartyCommandHandler : OrderingCommandHandler<MovePartyCommand>
    {
        protected override void HandleCommand(MovePartyCommand command, IOrderingState state)
        {
            Party party = CommandHelper.GetValidParty(command.PartyId, state);

            if (party.TableIds.Count > 0)
            {
                foreach (var tableId in party.TableIds)
                {
                    Table table = CommandHelper.GetValidTable(tableId, state);

                    // Only tables still showing this party as current are closed, so a table
                    // already taken by another party is left alone.
                    if (table.CurrentPartyId == command.PartyId)
                    {
                        table.Close();
                    }
                }
            }

            // Closing runs before seating, so a table in both the old and new lists ends up seated
            // rather than closed.
            foreach (var tableId in command.TableIds)
            {
                Table table = CommandHelper.GetValidTable(tableId, state);

                table.SeatParty(command.PartyId);
            }

            party.Seat(command.TableIds);
            party.ReportChange(PartyChangedType.PartyMoved);
        }
    }
}
