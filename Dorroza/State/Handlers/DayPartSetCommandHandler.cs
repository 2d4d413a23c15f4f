/*
 * Adds a new day part from a set command and decides, by comparing start times, whether it
 * replaces the current day part and its stations.
 */
using Dorroza.State.Commands;

namespace Dorroza.State.Handlers;

//------------------------------------------------------------------------------
// No interfaces since internal to the library.
#pragma warning disable CA1812

internal class DayPartSetCommandHandler : CommandHandler<DayPartSetCommand>
{
    private readonly IStationMetricsFactory _stationMetricsFactory;

    public DayPartSetCommandHandler(IStationMetricsFactory stationMetricsFactory)
    {
        _stationMetricsFactory = stationMetricsFactory;
    }

    //--------------------------------------------------------------------------

    protected override void HandleCommand(DayPartSetCommand command, IStateInternal state, ICommandContext context)
    {
        // Create day part.
        var dayPart = new DayPart(command.Id, command.DayPart, context.Created, context.Received, _stationMetricsFactory);

        // The day part is added to state before any checks, so it is kept even when it does not
        // become current.
        state.AddDayPart(dayPart);

        // If current day part already exists.
        var currentDayPart = state.DayPartInternal;

        if (currentDayPart is not null)
        {
            // Example: if the current day part started at 8 and the new one at 11, the current one
            // is ended at 11 and the new one takes over.
            if (currentDayPart.Started < dayPart.Started)
            {
                currentDayPart.End(dayPart.Started, context.Received);
            }
            else
            {
                // A new day part starting at or before the current one is closed at the current
                // start and never becomes current, so the stations are left as they were.
                dayPart.End(currentDayPart.Started, context.Received);
                return;
            }
        }

        // Replace the current day part.
        state.SetDayPart(dayPart);
        state.SetStations(command.Stations);
    }
}
