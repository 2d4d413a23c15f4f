/*
 * Lazily builds and caches one timing object per station number for a single calculation pass. The
 * first request for a station must say whether it is a make station; later requests may omit this,
 * and any value passed is then ignored. For make stations it reads the make queue and drops
 * finished items. It also drops items of excluded orders unless they are released or started. The
 * rest are split into pending unreleased items, pending released items and items of any other
 * status. Other stations get an expo timing built only from their limits provider.
 */
using Dorroza.State.Timing.Calculations;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Stations;

internal class StationTimingProvider : IStationTimingProvider
{
    private readonly DateTimeOffset _currentTimeTruncated;

    private readonly IDurationCalculator _durationCalculator;

    private readonly HashSet<Guid> _excludedOrders;

    private readonly IStationLimitsProviderFactory _limitsProviderFactory;

    private readonly ILogger _logger;

    private readonly ISlotLocatorFactory _slotLocatorFactory;

    private readonly IState _state;

    private readonly Dictionary<int, IStationTiming> _stations;

    public StationTimingProvider(DateTimeOffset currentTimeTruncated, HashSet<Guid> excludedOrders, IState state,
        IDurationCalculator durationCalculator, ISlotLocatorFactory slotLocatorFactory,
        IStationLimitsProviderFactory limitsProviderFactory, ILogger logger)
    {
        _currentTimeTruncated = currentTimeTruncated;
        _durationCalculator = durationCalculator;
        _excludedOrders = excludedOrders;
        _limitsProviderFactory = limitsProviderFactory;
        _logger = logger;
        _slotLocatorFactory = slotLocatorFactory;
        _state = state;
        _stations = [];
    }

    public IStationTiming GetTiming(int station, bool? isMake = default)
    {
        if (!_stations.TryGetValue(station, out IStationTiming? timing))
        {
            // With nothing cached, a null isMake throws InvalidOperationException because the kind
            // of timing cannot be chosen.
            if (!isMake.HasValue) throw new InvalidOperationException($"Timing for Station {station} not found.");

            IStationLimitsProvider provider = _limitsProviderFactory.Create(station);
            if (isMake.Value)
            {
                IReadOnlyList<IMakeItem> items = _state.GetMakeQueue(station, true).GetItems();
                int reactionTime = GetReactionTime(station);
                (List<StationItem> consecutive, List<StationItem> released, List<StationItem> scheduled) =
                    BuildStationItems(items, reactionTime);

                timing = new MakeStationTiming(consecutive, released, scheduled, reactionTime,
                    provider, _currentTimeTruncated, _durationCalculator, _slotLocatorFactory, _logger);
            }
            else
            {
                timing = new ExpoStationTiming(provider, _logger);
            }

            // Once cached, the station keeps this timing, so a station first built as expo stays
            // expo even if isMake is true later.
            _stations.Add(station, timing);
        }

        return timing;
    }

    private (List<StationItem> Consecutive, List<StationItem> Released, List<StationItem> Scheduled) BuildStationItems(
        IReadOnlyList<IMakeItem> items, int reactionTime)
    {
        List<StationItem> consecutive = [];
        List<StationItem> released = [];
        List<StationItem> scheduled = [];

        // Items of excluded orders still count when already released or started.
        foreach (IMakeItem i in items.Where(i =>
                     !i.IsFinished && (i.IsReleased || i.IsStarted || !_excludedOrders.Contains(i.Order))))
        {
            StationItem si = CreateStationItem(i, reactionTime);

            // The inner else belongs to IsReleased: pending items split by release, and every
            // non-pending status goes to scheduled.
            if (i.Status == Status.Pending)
                if (i.IsReleased)
                    released.Add(si);
                else
                    consecutive.Add(si);
            else
                scheduled.Add(si);
        }

        return (consecutive, released, scheduled);
    }

    private StationItem CreateStationItem(IMakeItem item, int reactionTime)
    {
        DateTimeOffset releasedTime, startTime, finishTime;

        if (item.IsReleased)
        {
            releasedTime = item.ReleasedTime!.Value.TruncateToSeconds();
            // Example: released at 10:00:05.7, truncated to 10:00:05, with no start and a reaction
            // time of 30 gives a start of 10:00:35; a duration of 120 then gives a finish of
            // 10:02:35.
            startTime = item.IsStarted ? item.StartedTime!.Value.TruncateToSeconds() : releasedTime.AddSeconds(reactionTime);

            int duration = _durationCalculator.Calculate(item);
            finishTime = startTime.AddSeconds(duration);
        }
        else
        {
            // Unreleased items keep their stored expected times untouched, with no truncation or
            // reaction time.
            releasedTime = item.ExpectedReleaseTime;
            startTime = item.ExpectedStartTime;
            finishTime = item.ExpectedFinishTime;
        }

        return new StationItem(item, releasedTime, startTime, finishTime);
    }

    private int GetReactionTime(int station)
    {
        IStation? properties = _state.GetStation(station);
        // A station that state cannot find gets a reaction time of 0.
        return properties?.ReactionTime ?? 0;
    }
}
