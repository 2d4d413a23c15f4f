/*
 * Reopens a closed station, passing the transfer and in-progress choices to the station handler,
 * and then asks for order timing to be recalculated.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class StationOpenCommandHandler : CommandHandler<StationOpenCommand>
{
	private readonly IStationHandler _stationHandler;
	private readonly ICommandHandlerValidator _validator;

	public StationOpenCommandHandler(ICommandHandlerValidator validator, IStationHandler stationHandler)
	{
		_stationHandler = stationHandler;
		_validator = validator;
	}

	protected override void HandleCommand(StationOpenCommand command, IStateInternal state, ICommandContext context)
	{
		IStationInternal station = _validator.GetValidStation(command.Station);

		// Opening an already open station does nothing and raises no recalculation.
		if (!station.IsOpen)
		{
			_stationHandler.Open(station, command.TransferRerouted, command.IncludeInProgress);

			// During loading, no recalculation is raised for the reopening.
			if (!context.Loading)
				state.RaiseRecalculateOrderTimingNeeded(RecalculateOrderTimingTrigger.StationOpened);
		}
	}
}
