/*
 * Builds a new SlotLocator from exactly the arguments it is given, one per call, so each search
 * begins from the queues as they stand at that moment.
 */
namespace Dorroza.State.Timing.Stations;

internal class SlotLocatorFactory : ISlotLocatorFactory
{
    public ISlotLocator Create
    (
        DateTimeOffset earliest,
        int reactionTime,
        int duration,
        IEnumerable<StationItem> backlog,
        IEnumerable<StationItem> released,
        IEnumerable<StationItem> started,
        DateTimeOffset currentTimeTruncated,
        IStationLimitsProvider limitsProvider
    ) => new SlotLocator(
        earliest,
        reactionTime,
        duration,
        backlog,
        released,
        started,
        currentTimeTruncated,
        limitsProvider
    );
}
