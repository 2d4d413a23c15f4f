/*
 * Records a print on a make item found at the command's station, using the context's Created time
 * as the print moment; nothing else changes.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class MakeItemPrintCommandHandler : CommandHandler<MakeItemPrintCommand>
{
	private readonly ICommandHandlerValidator _validator;

	public MakeItemPrintCommandHandler(ICommandHandlerValidator validator)
	{
		_validator = validator;
	}

	protected override void HandleCommand(MakeItemPrintCommand command, IStateInternal state, ICommandContext context)
	{
		_validator.GetValidMakeItem(command.Station, command.Item).CapturePrint(context.Created);
	}
}
