/*
 * Finishes a make item at the command's station through the item handler, skipping items that are
 * already finished.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class MakeItemFinishCommandHandler : CommandHandler<MakeItemFinishCommand>
{
	private readonly IItemHandler _itemHandler;
	private readonly ICommandHandlerValidator _validator;

	public MakeItemFinishCommandHandler(ICommandHandlerValidator validator, IItemHandler itemHandler)
	{
		_itemHandler = itemHandler;
		_validator = validator;
	}

	protected override void HandleCommand(MakeItemFinishCommand command, IStateInternal state, ICommandContext context)
	{
		IMakeItemInternal item = _validator.GetValidMakeItem(command.Station, command.Item);

		// The guard makes a repeated finish command harmless.
		if (!item.IsFinished)
			_itemHandler.Finish(item, context);
	}
}
