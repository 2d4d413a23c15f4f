/*
 * Finds the calculations that use a station which is over its limits. Identify files each
 * calculation under every station it lists, fetching each station's limits provider once, and
 * first places all calculations in the non-overflowed set. Each station whose summed quantity
 * breaks a limit moves all of its calculations into the overflowed set, removing them from that
 * same set instance, which the returned summary keeps. Subclasses decide the quantity each
 * calculation contributes.
 */
namespace Dorroza.State.Timing.Analysis.Overflow;

using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Stations;

internal abstract class OverflowIdentifier<T> : IOverflowIdentifier<T>
    where T : ITimeCalculationWithStations
{
    /// <summary>
    /// A per-station bucket that holds the calculations listing this station and the limits
    /// provider they are checked against.
    /// </summary>
    private class StationDetails
    {
        public StationDetails(IStationLimitsProvider limitsProvider)
        {
            Calculations = [];
            LimitsProvider = limitsProvider;
        }

        internal List<T> Calculations { get; }
        internal IStationLimitsProvider LimitsProvider { get; }
    }

    public OverflowSummary<T> Identify(IEnumerable<T> calculations, IStationTimingProvider stationProvider)
    {
        GroupByStation(calculations, stationProvider, out HashSet<T> nonOverflowedCalculations, out Dictionary<int, StationDetails> stationLookup);

        return new OverflowSummary<T>(IdentifyOverflowedStations(stationLookup, nonOverflowedCalculations), nonOverflowedCalculations);
    }

    private static void GroupByStation(IEnumerable<T> calculations, IStationTimingProvider stationProvider,
        out HashSet<T> nonOverflowedCalculations, out Dictionary<int, StationDetails> stationLookup)
    {
        nonOverflowedCalculations = [];
        stationLookup = [];

        foreach (T calculation in calculations)
        {
            // A calculation with several stations goes into each station's list; a calculation
            // with no stations is in no list and so always stays non-overflowed.
            foreach (int stationId in calculation.Stations)
            {
                if (!stationLookup.TryGetValue(stationId, out StationDetails? details))
                {
                    details = new(stationProvider.GetTiming(stationId).LimitsProvider);
                    stationLookup.Add(stationId, details);
                }

                details.Calculations.Add(calculation);
            }

            nonOverflowedCalculations.Add(calculation);
        }
    }

    private HashSet<T> IdentifyOverflowedStations(Dictionary<int, StationDetails> stationLookup, HashSet<T> nonOverflowedCalculations)
    {
        HashSet<T> overflowed = [];

        foreach (StationDetails stationDetails in stationLookup.Values)
        {
            // One station over its limits is enough to mark a calculation overflowed, even when
            // its other stations are within limits.
            if (ExceedsLimits(stationDetails))
            {
                foreach (T calculation in stationDetails.Calculations)
                {
                    overflowed.Add(calculation);
                    nonOverflowedCalculations.Remove(calculation);
                }
            }
        }

        return overflowed;
    }

    /// <summary>
    /// The station's total quantity is compared with MaxReleased and then with GetMaxStarted at
    /// each distinct start time, always using the total rather than only the quantity starting at
    /// that time. Example: quantities 2 and 3 give 5; with MaxReleased 6 but GetMaxStarted
    /// returning 4 for one start, the station is over its limits. A calculation listed twice counts
    /// twice.
    /// </summary>
    private bool ExceedsLimits(StationDetails stationDetails)
    {
        int quantity = 0; 
        HashSet<DateTimeOffset> uniqueStarts = [];

        foreach (T calculation in stationDetails.Calculations)
        {
            quantity += GetQuantity(calculation);
            uniqueStarts.Add(calculation.Start);
        }

        if (quantity > stationDetails.LimitsProvider.MaxReleased)
            return true;

        foreach (DateTimeOffset start in uniqueStarts)
        {
            if (quantity > stationDetails.LimitsProvider.GetMaxStarted(start))
                return true;
        }
        
        return false;
    }

    protected abstract int GetQuantity(T calculation);
}

/// <summary>
/// Holds the two sets; the constructor takes the overflowed set first, and NonOverflowed is the
/// same set the identifier changed in place.
/// </summary>
internal class OverflowSummary<T>
{
    public OverflowSummary(HashSet<T> overflowed, HashSet<T> nonOverflowed)
    {
        NonOverflowed = nonOverflowed;
        Overflowed = overflowed;
    }

    public HashSet<T> NonOverflowed { get; }
    public HashSet<T> Overflowed { get; }
}
