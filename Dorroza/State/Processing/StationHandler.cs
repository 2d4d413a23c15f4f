/*
 * Closes, opens and updates stations. Closing records a reroute station on the station and moves
 * its queue items there, and opening can bring those items back from the old reroute station.
 * Updates go to state, which is resolved from the service provider on each call instead of being
 * held as a field.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.State.Processing;

// No interfaces since internal to the library.
#pragma warning disable CA1812

//------------------------------------------------------------------------------
internal class StationHandler : IStationHandler
{
    private readonly IQueueItemMover _queueItemMover;
    private readonly IServiceProvider _serviceProvider;

    //--------------------------------------------------------------------------

    public StationHandler(
        IQueueItemMover queueItemMover,
        IOrderHandler orderHandler,
        IItemHandler itemHandler,
        IServiceProvider serviceProvider)
    {
        _queueItemMover = queueItemMover;
        _serviceProvider = serviceProvider;
    }

    //--------------------------------------------------------------------------

    public void Close(IStationInternal station, int rerouteStation, bool includeInProgress)
    {
        // The station records its reroute target first, then the mover shifts items from its
        // number to the reroute station, in-progress ones only if requested.
        station.Close(rerouteStation);
        _queueItemMover.Move(station.Number, rerouteStation, includeInProgress);
    }

    //--------------------------------------------------------------------------

    public void Open(IStationInternal station, bool transferRerouted, bool includeInProgress)
    {
        // The reroute station is read before Open because Restore needs it as the source; a
        // station with no reroute station makes .Value throw InvalidOperationException.
        var oldRerouteStation = station.RerouteStation!.Value;

        station.Open();

        if (transferRerouted)
        {
            // Items go back from the old reroute station to this one; without transferRerouted
            // they stay where they are.
            _queueItemMover.Restore(station.Number, oldRerouteStation, includeInProgress);
        }
    }

    //--------------------------------------------------------------------------

    public void Update(StationInfo station)
    {
        // GetRequiredService throws if no IStateInternal is registered.
        var state = _serviceProvider.GetRequiredService<IStateInternal>();

        state.UpdateStation(station);
    }
}
