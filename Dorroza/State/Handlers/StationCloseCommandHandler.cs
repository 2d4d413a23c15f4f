/*
 * Closes an open station, passing its reroute target and in-progress choice to the station
 * handler, and then asks for order timing to be recalculated.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class StationCloseCommandHandler : CommandHandler<StationCloseCommand>
{
	private readonly IStationHandler _stationHandler;
	private readonly ICommandHandlerValidator _validator;

	public StationCloseCommandHandler(ICommandHandlerValidator validator, IStationHandler stationHandler)
	{
		_stationHandler = stationHandler;
		_validator = validator;
	}

	protected override void HandleCommand(StationCloseCommand command, IStateInternal state, ICommandContext context)
	{
		IStationInternal station = _validator.GetValidStation(command.Station);

		// Closing an already closed station does nothing and raises no recalculation.
		if (station.IsOpen)
		{
			_stationHandler.Close(station, command.RerouteStation, command.IncludeInProgress);

			// During loading, no recalculation is raised for the closure.
			if (!context.Loading)
				state.RaiseRecalculateOrderTimingNeeded(RecalculateOrderTimingTrigger.StationClosed);
		}
	}
}
