/*
 * Keeps a make station's plan as three time-ordered queues of StationItem entries and books,
 * undoes and re-applies reservations against them. The backlog is ordered by expected release, the
 * released queue by expected start and the started queue by expected finish. ReserveFromFinish and
 * ReserveFromRelease compute the item's duration and hand off to Reserve, which asks a new slot
 * locator to simulate the station over these queues and then files the resulting entry. Release
 * takes a reservation back out and Restore puts it back. For released items both swap an entry
 * with the one it replaced, so Release relies on a preceding Reserve having built that
 * replacement.
 */
using Dorroza;
using Dorroza.State.Timing.Calculations;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Stations;

internal class MakeStationTiming : IStationTiming
{
    private readonly List<StationItem> _backlog;
    /// <summary>
    /// Taken as "now": the slot locator simulates from this time, and Restore compares release
    /// times to it to choose between the released queue and the backlog.
    /// </summary>
    private readonly DateTimeOffset _currentTimeTruncated;
    private readonly IDurationCalculator _durationCalculator;
    private readonly IStationLimitsProvider _limitsProvider;
    private readonly ILogger _logger;
    /// <summary>
    /// Seconds between an item's release and its earliest start; added to or subtracted from times
    /// with AddSeconds.
    /// </summary>
    private readonly int _reactionTime;
    private readonly List<StationItem> _released;
    private readonly ISlotLocatorFactory _slotLocatorFactory;
    private readonly List<StationItem> _started;

    public MakeStationTiming
    (
        IEnumerable<StationItem> backlog,
        IEnumerable<StationItem> released,
        IEnumerable<StationItem> started,
        int reactionTime,
        IStationLimitsProvider limitsProvider,
        DateTimeOffset currentTimeTruncated,
        IDurationCalculator durationCalculator,
        ISlotLocatorFactory slotLocatorFactory,
        ILogger logger
    )
    {
        // The slot locator reads only the head of each queue, so these orders must hold; the
        // Insert helpers keep them after every change.
        _backlog = backlog.OrderBy(i => i.ExpectedRelease).ToList();
        _currentTimeTruncated = currentTimeTruncated;
        _durationCalculator = durationCalculator;
        _limitsProvider = limitsProvider;
        _logger = logger;
        _reactionTime = reactionTime;
        _released = released.OrderBy(i => i.ExpectedStart).ToList();
        _slotLocatorFactory = slotLocatorFactory;
        _started = started.OrderBy(i => i.ExpectedFinish).ToList();
    }

    internal IReadOnlyList<StationItem> Backlog => _backlog;
    public IStationLimitsProvider LimitsProvider => _limitsProvider;

    public int ReactionTime => _reactionTime;

    internal IReadOnlyList<StationItem> Released => _released;

    internal IReadOnlyList<StationItem> Started => _started;

    /// <summary>
    /// Undoes the effect of a reservation on the queues. Started items and contrived reservations
    /// of released items are left alone. For other released items, the entry Reserve built is
    /// swapped back for the entry it replaced. Unreleased items are simply dropped from whichever
    /// queue holds them.
    /// </summary>
    public void Release
    (
        IProductionItem productionItem,
        StationReservation reservation
    )
    {
        _logger.LogTrace("Releasing Make Station {Station}.", productionItem.Station);
        var make = (IMakeItem) productionItem;
        if(make.IsStarted)
        {
            return;
        }

        if(make.IsReleased)
        {
            if(reservation.Contrived)
            {
                return;
            }

            // An in-progress reservation of a released item was moved by Reserve into the started
            // queue, so it is looked up there; its replaced entry goes back into the released
            // queue at its old start time.
            if(reservation.InProgress)
            {
                var index = _started.FindIndex(i => i.MakeItem == productionItem);
                var item = _started[index];
                _started.RemoveAt(index);
                InsertReleased(item.Replacing);
                return;
            }
            else
            {
                var index = _released.FindIndex(i => i.MakeItem == productionItem);
                var item = _released[index];
                _released.RemoveAt(index);
                InsertReleased(item.Replacing);
            }

            return;
        }

        // Throws if the item is in none of the three queues.
        RemoveItemFromQueues(productionItem);
    }

    /// <summary>
    /// Re-applies a reservation that Release took out. For a released item, the queue entry is
    /// rebuilt from the reservation's times, and the entry it replaces is kept in it for a later
    /// Release. The rebuilt entry is filed as started or released by InProgress. Started items and
    /// contrived reservations are ignored, as in Release.
    /// </summary>
    public void Restore
    (
        IProductionItem productionItem,
        StationReservation reservation
    )
    {
        _logger.LogTrace("Restoring Make Station {Station}.", productionItem.Station);
        var make = (IMakeItem) productionItem;
        if(make.IsStarted)
        {
            return;
        }

        if(make.IsReleased)
        {
            if(reservation.Contrived)
            {
                return;
            }

            var index = _released.FindIndex(i => i.MakeItem == productionItem);
            var item = _released[index];
            var restored = new StationItem(make, reservation.Release, reservation.Start, reservation.Finish, item);
            _released.RemoveAt(index);
            if(reservation.InProgress)
            {
                InsertStarted(restored);
            }
            else
            {
                InsertReleased(restored);
            }
        }
        else
        {
            // Entries of items not yet released are created without a replacement, so Release
            // never needs one for them. They go back into the queue Reserve chose for the same times.
            var restored = new StationItem(make, reservation.Release, reservation.Start, reservation.Finish);
            // For example, with now at 10:00, a reservation with release 09:58 that is not in
            // progress goes to the released queue, while one with release 10:05 goes to the
            // backlog.
            Insert(restored, reservation.InProgress ? SlotStatus.Started : reservation.Release <= _currentTimeTruncated ? SlotStatus.Released : SlotStatus.Backlog);
        }
    }

    /// <summary>
    /// Plans backwards from a wanted finish: release = finish minus duration minus reaction time.
    /// For example, a finish of 12:00:00 with a 300 s duration and a 60 s reaction time gives a
    /// release of 11:54:00. If that is before earliestRelease, it plans forwards from
    /// earliestRelease instead, so the finish may end up later than asked.
    /// </summary>
    public StationReservation ReserveFromFinish
    (
        IProductionItem productionItem,
        DateTimeOffset finish,
        DateTimeOffset earliestRelease
    )
    {
        _logger.LogTrace("Reserving from finish for Make Station {Station}.", productionItem.Station);
        var make = (IMakeItem) productionItem;
        if(make.IsReleased || make.IsStarted)
        {
            // Released and started items already have a release time, so working back from a
            // finish has no meaning for them.
            throw new InvalidOperationException("Not supported for released or started items.");
        }

        var duration = GetDuration(productionItem);
        var expectedRelease = finish.AddSeconds(-(duration + _reactionTime));
        if(expectedRelease < earliestRelease)
        {
            return ReserveFromRelease(productionItem, earliestRelease);
        }

        return Reserve(make, expectedRelease, duration);
    }

    /// <summary>
    /// Unlike ReserveFromFinish, this accepts items in any state; Reserve picks the branch from the
    /// item's flags.
    /// </summary>
    public StationReservation ReserveFromRelease
    (
        IProductionItem productionItem,
        DateTimeOffset earliest
    )
    {
        _logger.LogTrace("Reserving from release for Make Station {Station}.", productionItem.Station);
        var duration = GetDuration(productionItem);
        return Reserve((IMakeItem) productionItem, earliest, duration);
    }

    private int GetDuration(IProductionItem productionItem) => _durationCalculator.Calculate(productionItem);

    private void Insert(StationItem stationItem, SlotStatus status)
    {
        if(status == SlotStatus.Started)
        {
            InsertStarted(stationItem);
        }
        else if(status == SlotStatus.Released)
        {
            InsertReleased(stationItem);
        }
        else
        {
            InsertBacklog(stationItem);
        }
    }

    /// <summary>
    /// Inserts after every entry with an equal or earlier key, so items with the same time keep the
    /// order they were added in; InsertReleased and InsertStarted do the same for their own keys.
    /// </summary>
    private void InsertBacklog(StationItem stationItem)
    {
        var index = 0;
        while(index < _backlog.Count && _backlog[index].ExpectedRelease <= stationItem.ExpectedRelease)
        {
            index++;
        }

        _backlog.Insert(index, stationItem);
    }

    private void InsertReleased(StationItem stationItem)
    {
        var index = 0;
        while(index < _released.Count && _released[index].ExpectedStart <= stationItem.ExpectedStart)
        {
            index++;
        }

        _released.Insert(index, stationItem);
    }

    private void InsertStarted(StationItem stationItem)
    {
        var index = 0;
        while(index < _started.Count && _started[index].ExpectedFinish <= stationItem.ExpectedFinish)
        {
            index++;
        }

        _started.Insert(index, stationItem);
    }

    /// <summary>
    /// Turns an item's state into a reservation. A started item keeps its recorded times and
    /// touches no queue. A released item gets a new start from Complete. An unreleased item gets
    /// both release and start from Find. The queues only change for the last two.
    /// </summary>
    private StationReservation Reserve
    (
        IMakeItem makeItem,
        DateTimeOffset earliest,
        int duration
    )
    {
        DateTimeOffset release;
        DateTimeOffset start;
        DateTimeOffset finish;
        bool inProgressOrFinished;
        if(makeItem.IsStarted)
        {
            release = makeItem.ReleasedTime.Value.TruncateToSeconds();
            start = makeItem.StartedTime.Value.TruncateToSeconds();
            // The finish is never reported before earliest, even if the recorded start plus the
            // duration lies earlier.
            finish = DateTimeOffsetHelper.Max(start.AddSeconds(duration), earliest);
            inProgressOrFinished = true;
        }
        else if(makeItem.IsReleased)
        {
            var index = _released.FindIndex(i => i.MakeItem == makeItem);
            var stationItem = _released[index];
            var locatedSlot = _slotLocatorFactory
                .Create(
                    earliest,
                    _reactionTime,
                    duration,
                    _backlog,
                    _released,
                    _started,
                    _currentTimeTruncated,
                    _limitsProvider
                )
                .Complete(stationItem);
            release = locatedSlot.Release;
            start = locatedSlot.Start;
            finish = locatedSlot.Finish;
            inProgressOrFinished = locatedSlot.Status == SlotStatus.Started;
            // The old entry is kept inside the new one so that Release can put it back.
            var replacementItem = new StationItem(makeItem, release, start, finish, stationItem);
            if(inProgressOrFinished)
            {
                // When the located start is now, the item leaves the released queue and is filed
                // among the started items by finish time; otherwise its entry is replaced where it
                // stands.
                _released.RemoveAt(index);
                Insert(replacementItem, SlotStatus.Started);
            }
            else
            {
                _released[index] = replacementItem;
            }
        }
        else
        {
            var locatedSlot = _slotLocatorFactory
                .Create(
                    earliest,
                    _reactionTime,
                    duration,
                    _backlog,
                    _released,
                    _started,
                    _currentTimeTruncated,
                    _limitsProvider
                )
                .Find();
            release = locatedSlot.Release;
            start = locatedSlot.Start;
            finish = locatedSlot.Finish;
            inProgressOrFinished = locatedSlot.Status == SlotStatus.Started;
            var stationItem = new StationItem(makeItem, release, start, finish);
            // The located status decides the queue: started, released (release at or before now)
            // or backlog.
            Insert(stationItem, locatedSlot.Status);
        }

        return new StationReservation(release, start, finish, inProgressOrFinished);
    }

    private void RemoveItemFromQueues
    (
        IProductionItem productionItem
    )
    {
        // The && chain stops at the first queue that held the item, so only one entry is removed.
        if(!RemoveFromList(_backlog, productionItem)
           && !RemoveFromList(_released, productionItem)
           && !RemoveFromList(_started, productionItem))
        {
            throw new InvalidOperationException("Item not found");
        }
    }

    private static bool RemoveFromList
    (
        List<StationItem> list,
        IProductionItem productionItem
    )
    {
        var index = list.FindIndex(i => i.MakeItem == productionItem);
        if(index >= 0)
        {
            list.RemoveAt(index);
            return true;
        }

        return false;
    }
}
