/*
 * Recalls a finished make item at the command's station and then reports the recall, with the
 * item's earlier finish time and station, to the activity tracker.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class MakeItemRecallCommandHandler : CommandHandler<MakeItemRecallCommand>
{
	private readonly IActivityTracker _activityTracker;
	private readonly IItemHandler _itemHandler;
	private readonly ICommandHandlerValidator _validator;

	public MakeItemRecallCommandHandler(ICommandHandlerValidator validator,
		IItemHandler itemHandler,
		IActivityTracker activityTracker)
	{
		_activityTracker = activityTracker;
		_itemHandler = itemHandler;
		_validator = validator;
	}

	protected override void HandleCommand(MakeItemRecallCommand command, IStateInternal state, ICommandContext context)
	{
		IMakeItemInternal item = _validator.GetValidMakeItem(command.Station, command.Item);

		if (item.IsFinished)
		{
			// Both values are read before Recall runs, so the tracker receives them as they were
			// before the recall; a finished item is expected to have both set, since Value throws
			// on null.
			int itemFinishedStation = item.FinishedStation!.Value;
			DateTimeOffset itemFinishTime = item.FinishedTime!.Value;

			_itemHandler.Recall(item, context);
			_activityTracker.OnMakeItemRecalled(item, itemFinishTime, itemFinishedStation);
		}
	}
}
