/*
 * Starts a make item at the command's station through the item handler and then tells the activity
 * tracker the item has started.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class MakeItemStartCommandHandler : CommandHandler<MakeItemStartCommand>
{
	private readonly IActivityTracker _activityTracker;
	private readonly IItemHandler _itemHandler;
	private readonly ICommandHandlerValidator _validator;

	public MakeItemStartCommandHandler(ICommandHandlerValidator validator, IItemHandler itemHandler,
		IActivityTracker activityTracker)
	{
		_activityTracker = activityTracker;
		_itemHandler = itemHandler;
		_validator = validator;
	}

	protected override void HandleCommand(MakeItemStartCommand command, IStateInternal state, ICommandContext context)
	{
		IMakeItemInternal item = _validator.GetValidMakeItem(command.Station, command.Item);

		// The tracker is notified only when this command actually starts the item, so a repeated
		// start neither restarts it nor records a second start.
		if (!item.IsStarted)
		{
			_itemHandler.Start(item, context);
			_activityTracker.OnMakeItemStarted(item);
		}
	}
}
