/*
 * Creates a slot locator from an earliest time, a reaction time, a duration, the backlog, released
 * and started station items, the truncated current time and the station limits.
 */
namespace Dorroza.State.Timing.Stations;

interface ISlotLocatorFactory
{
    ISlotLocator Create(
        DateTimeOffset earliest,
        int reactionTime,
        int duration,
        IEnumerable<StationItem> backlog,
        IEnumerable<StationItem> released,
        IEnumerable<StationItem> started,
        DateTimeOffset currentTimeTruncated,
        IStationLimitsProvider limitsProvider);
}
