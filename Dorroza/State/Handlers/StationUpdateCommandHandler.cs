/*
 * Copies a station's capacity, reaction time, released items and type from the command into a
 * StationInfo and hands it to the station handler.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class StationUpdateCommandHandler : CommandHandler<StationUpdateCommand>
{
	private readonly IStationHandler _stationHandler;

	public StationUpdateCommandHandler(IStationHandler stationHandler)
	{
		_stationHandler = stationHandler;
	}

	protected override void HandleCommand(StationUpdateCommand command, IStateInternal state, ICommandContext context)
	{
		// This handler does no validator lookup or open-state check, and it raises no timing
		// recalculation.
		StationInfo info = new()
		{
			Capacity = command.Capacity,
			Number = command.Station,
			ReactionTime = command.ReactionTime,
			ReleasedItems = command.ReleasedItems,
			Type = command.Type
		};

		_stationHandler.Update(info);
	}
}
