/*
 * Releases a make item at the command's station through the item handler, skipping items that are
 * already released.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class MakeItemReleaseCommandHandler : CommandHandler<MakeItemReleaseCommand>
{
	private readonly IItemHandler _itemHandler;
	private readonly ICommandHandlerValidator _validator;

	public MakeItemReleaseCommandHandler(ICommandHandlerValidator validator, IItemHandler itemHandler)
	{
		_itemHandler = itemHandler;
		_validator = validator;
	}

	protected override void HandleCommand(MakeItemReleaseCommand command, IStateInternal state, ICommandContext context)
	{
		IMakeItemInternal item = _validator.GetValidMakeItem(command.Station, command.Item);

		// The command's Manual and AutoStartItem flags are passed through unchanged.
		if (!item.IsReleased)
			_itemHandler.Release(item, command.Manual, command.AutoStartItem, context);
	}
}
