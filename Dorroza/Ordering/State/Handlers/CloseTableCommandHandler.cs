/*
 * Closes the table named by the command, throwing CommandException if no table can be found for
 * its id.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class CloseTableCommandHandler
: OrderingCommandHandler<CloseTableCommand>
{
	protected override void HandleCommand(CloseTableCommand command, IOrderingState state)
	{
		var table = CommandHelper.GetValidTable(command.TableId, state);
		table.Close();
	}
}
