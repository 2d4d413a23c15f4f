/*
 * Supplies a station's limits: a fixed cap on released items and a cap on started items that can
 * vary with time. An override applies to times within [Start, End). The first active override
 * covering the time wins outright. Among inactive ones, the one that began most recently wins, and
 * on a tie the one ending sooner wins. Without a match, the default capacity applies.
 */
namespace Dorroza.State.Timing.Stations;

internal class StationLimitsProvider : IStationLimitsProvider
{
    private readonly int _capacity;
    private readonly IStationCapacityOverride[] _capacityOverrides;
    private readonly int _releasedItems;

    public StationLimitsProvider
    (
        int releasedItems,
        int capacity,
        IReadOnlyList<IStationCapacityOverride> capacityOverrides
    )
    {
        _capacity = capacity;
        _capacityOverrides = capacityOverrides
            .OrderBy(i => i.Active)
            .ThenBy(i => i.Start)
            .ThenBy(i => i.End)
            .ThenBy(i => i.CapacitySchedule) // This guarantees the same order of items for all instances of the app
            .ToArray();
        _releasedItems = releasedItems;
    }

    public int MaxReleased => _releasedItems;

    public int GetMaxStarted
    (
        DateTimeOffset time
    )
    {
        var capacityOverride = GetActiveOverride(time);
        if(capacityOverride == null)
        {
            return _capacity;
        }

        return capacityOverride.Capacity;
    }

    private IStationCapacityOverride? GetActiveOverride(DateTimeOffset time)
    {
        if(_capacityOverrides.Length != 0)
        {
            IStationCapacityOverride? bestMatch = null;
            TimeSpan? amountOfTime = null;
            foreach(var capacityOverride in _capacityOverrides)
            {
                if(time < capacityOverride.Start || time >= capacityOverride.End)
                {
                    continue;
                }

                if(capacityOverride.Active)
                {
                    return capacityOverride;
                }

                if(bestMatch == null)
                {
                    bestMatch = capacityOverride;
                    // For example, at 10:30 an override running 09:00–12:00 (90 minutes in) loses
                    // to one running 10:00–11:00 (30 minutes in).
                    amountOfTime = time - capacityOverride.Start;
                }
                else
                {
                    var d = time - capacityOverride.Start;
                    // The comparison is strict, so with an equal start and end the override sorted
                    // first is kept.
                    if(d < amountOfTime || (d == amountOfTime && capacityOverride.End < bestMatch.End))
                    {
                        bestMatch = capacityOverride;
                        amountOfTime = d;
                    }
                }
            }

            return bestMatch;
        }

        return null;
    }

}
