/*
 * Renames a party, reports NameChanged, and, when the party sits in a queue, has that queue update
 * its copy of the name as well.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers
{
    internal class NamePartyCommandHandler : OrderingCommandHandler<NamePartyCommand>
    {
        protected override void HandleCommand(NamePartyCommand command, IOrderingState state)
        {
            Party party = CommandHelper.GetValidParty(command.PartyId, state);

            party.UpdateName(command.Name);
            party.ReportChange(PartyChangedType.NameChanged);

            if (party.QueueId.HasValue)
            {
                Queue queue = CommandHelper.GetValidQueue(party.QueueId.Value, state);

                queue.UpdatePartyName(party);
            }
        }
    }
}
