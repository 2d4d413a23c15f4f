/*
 * Looks up the command's party through CommandHelper and calls its Send with the command's time.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers
{
    internal class SendPartyCommandHandler : OrderingCommandHandler<SendPartyCommand>
    {
        protected override void HandleCommand(SendPartyCommand command, IOrderingState state)
        {
            CommandHelper.GetValidParty(command.PartyId, state).Send(command.Time);
        }
    }
}
