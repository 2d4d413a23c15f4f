/*
 * Resolves the party named by the command, failing with CommandException if it is absent, adds a
 * new order to it through CommandHelper, and then reports OrderAdded on the party.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class AddOrderToPartyCommandHandler
: OrderingCommandHandler<AddOrderToPartyCommand>
{
	protected override void HandleCommand(AddOrderToPartyCommand command, IOrderingState state)
	{
		var party = CommandHelper.GetValidParty(command.PartyId, state);
		CommandHelper.AddOrderToParty(
			state,
			party,
			command.EmployeeId,
			command.OrderId,
			command.DestinationId,
			command.Time,
			command.OrderNumber,
			command.AreaId);
		party.ReportChange(PartyChangedType.OrderAdded);
	}
}
