/*
 * Times expo station work without keeping any slot bookkeeping, so release and restore do nothing
 * and reaction time is zero. Reserving from finish backs off the item's duration and falls back to
 * reserving from the earliest release when that start would be too early. The shared Reserve then
 * anchors the start either on a recorded time, which locks the reservation, or on the supplied
 * time.
 */
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Stations;

internal class ExpoStationTiming : IStationTiming
{
    private readonly IStationLimitsProvider _limitsProvider;
    private readonly ILogger _logger;

    public ExpoStationTiming(IStationLimitsProvider limitsProvider, ILogger logger)
    {
        _limitsProvider = limitsProvider;
        _logger = logger;
    }

    public IStationLimitsProvider LimitsProvider => _limitsProvider;
    /// <summary>
    /// Zero means no lead time is added before expo work.
    /// </summary>
    public int ReactionTime => 0;

    public void Release(IProductionItem productionItem, StationReservation reservation)
    {
        // Nothing to do
    }

    public StationReservation ReserveFromFinish(IProductionItem productionItem, DateTimeOffset finish, DateTimeOffset earliestRelease)
    {
        _logger.LogTrace("Reserving from finish for Expo Station {Station}.", productionItem.Station);

        // The cast throws InvalidCastException when a non-expo item reaches this station.
        IExpoItem expoItem = (IExpoItem)productionItem;

        if (expoItem.IsReleased || expoItem.IsStarted)
        {
            throw new InvalidOperationException("Not supported for released or started items.");
        }

        int duration = GetDuration(productionItem);
        // With finish 12:10:00 and duration 90, start is 12:08:30; if earliestRelease is 12:09:00
        // the fallback instead reserves 12:09:00 to 12:10:30.
        DateTimeOffset start = finish.AddSeconds(-duration);

        if (start < earliestRelease)
        {
            return ReserveFromRelease(productionItem, earliestRelease);
        }

        // The computed start is passed as Reserve's earliestRelease argument.
        return Reserve(expoItem, start, duration);
    }

    public void Restore(IProductionItem productionItem, StationReservation reservation)
    {
        // Nothing to do
    }

    public StationReservation ReserveFromRelease(IProductionItem productionItem, DateTimeOffset earliest)
    {
        _logger.LogTrace("Reserving from release for Expo Station {Station}.", productionItem.Station);

        int duration = GetDuration(productionItem);

        // Released or started items are not rejected here; Reserve uses their recorded times when
        // present.
        return Reserve((IExpoItem)productionItem, earliest, duration);
    }

    private static int GetDuration(IProductionItem productionItem) => productionItem.Duration;

    private static StationReservation Reserve(
    IExpoItem expoItem,
    DateTimeOffset earliestRelease,
    int duration)
    {
        DateTimeOffset originalStart;
        DateTimeOffset start;
        DateTimeOffset finish;
        bool isLocked;

        // Expo-only items anchor on their release time; other items anchor on when make finished,
        // since expo follows make.
        if (expoItem.IsExpoOnly)
        {
            if (expoItem.IsReleased)
            {
                originalStart = expoItem.ReleasedTime!.Value.TruncateToSeconds();
                start = expoItem.ReleasedTime.Value.TruncateToSeconds();
                // A locked reservation ignores the requested start and keeps the recorded time.
                isLocked = true;
            }
            else
            {
                originalStart = earliestRelease.TruncateToSeconds();
                start = earliestRelease.TruncateToSeconds();
                isLocked = false;
            }
        }
        else
        {
            if (expoItem.MakeFinishedTime.HasValue)
            {
                originalStart = expoItem.MakeFinishedTime.Value.TruncateToSeconds();
                start = expoItem.MakeFinishedTime.Value.TruncateToSeconds();
                isLocked = true;
            }
            else
            {
                originalStart = earliestRelease.TruncateToSeconds();
                start = earliestRelease.TruncateToSeconds();
                isLocked = false;
            }
        }

        // Finish is always start plus duration, so a locked start moves the finish too;
        // originalStart and start are equal on every path here.
        finish = start.AddSeconds(duration);

        return new StationReservation(originalStart, start, finish, isLocked);
    }
}
