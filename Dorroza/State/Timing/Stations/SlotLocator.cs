/*
 * Finds when a make item can be released and started at a station by simulating the station's
 * queues forward in time. AdvanceTime steps from event to event. At each event it drops finished
 * items, then starts released items while start capacity allows, then releases backlog items while
 * release capacity allows, re-stamping each moved entry with the event time. Find searches for
 * both a release and a start for a new item, while Complete only searches a start for an item that
 * is already released. The constructor copies the three queues, and both searches then advance
 * those copies, so the caller's lists stay untouched.
 */
namespace Dorroza.State.Timing.Stations;

internal class SlotLocator : ISlotLocator
{
    private readonly List<StationItem> _backlog;
    private readonly DateTimeOffset _current;
    private readonly int _duration;
    private readonly DateTimeOffset _earliest;
    private readonly IStationLimitsProvider _limitsProvider;
    private readonly int _reactionTime;
    private readonly List<StationItem> _released;
    private readonly List<StationItem> _started;

    public SlotLocator
    (
        DateTimeOffset earliest,
        int reactionTime,
        int duration,
        IEnumerable<StationItem> backlog,
        IEnumerable<StationItem> released,
        IEnumerable<StationItem> started,
        DateTimeOffset currentTime,
        IStationLimitsProvider limitsProvider
    )
    {
        _backlog = backlog.ToList();
        _current = currentTime;
        _duration = duration;
        _earliest = earliest;
        _limitsProvider = limitsProvider;
        _reactionTime = reactionTime;
        _released = released.ToList();
        _started = started.ToList();
    }

    /// <summary>
    /// The released item keeps its place and release time, but its start and finish become the
    /// maximum time, so the simulation never starts it. Its start is then sought from release plus
    /// reaction time, or from now if that has passed. Only released items are counted against start
    /// capacity here.
    /// </summary>
    public LocatedSlot Complete(StationItem releasedItem)
    {
        var indexOfReleasedItem = _released.IndexOf(releasedItem);
        _released[indexOfReleasedItem] = new StationItem(
            releasedItem.MakeItem,
            releasedItem.ExpectedRelease,
            DateTimeOffset.MaxValue,
            DateTimeOffset.MaxValue
        );
        var release = releasedItem.ExpectedRelease;
        var earliest = release.AddSeconds(_reactionTime);
        if(earliest < _current)
        {
            earliest = _current;
        }

        AdvanceTime(_backlog, _released, _started, _current, earliest);
        var start = GetNextStartTime(_backlog, _released, _started, earliest, true);
        var finish = start.AddSeconds(_duration);
        var status = GetStatus(release, start);
        return new LocatedSlot(release, start, finish, status);
    }

    /// <summary>
    /// Works in rounds. Each round restores fresh copies of the state at _earliest and advances
    /// them to the current target. It then finds the first possible release and looks for a start
    /// one reaction time later. If the start falls exactly there, the slot is found. Otherwise the
    /// target moves to the found start minus the reaction time and the round repeats, so the
    /// release is put off until a start is reachable. For example, with a 60 s reaction time, a
    /// release found at 10:00 and a start only possible at 10:05, the next round targets 10:04.
    /// </summary>
    public LocatedSlot Find()
    {
        AdvanceTime(_backlog, _released, _started, _current, _earliest);
        var currentTarget = _earliest;
        DateTimeOffset release = default;
        DateTimeOffset? found = null;
        var backlogCopy = new List<StationItem>(_backlog.Count);
        var releasedCopy = new List<StationItem>(_released.Count);
        var startedCopy = new List<StationItem>(_started.Count);
        while(found == null)
        {
            backlogCopy.Clear();
            backlogCopy.AddRange(_backlog);
            releasedCopy.Clear();
            releasedCopy.AddRange(_released);
            startedCopy.Clear();
            startedCopy.AddRange(_started);
            AdvanceTime(backlogCopy, releasedCopy, startedCopy, _earliest, currentTarget);
            release = GetNextReleaseTime(backlogCopy, startedCopy, releasedCopy, currentTarget);
            var earliest = release.AddSeconds(_reactionTime);
            AdvanceTime(backlogCopy, releasedCopy, startedCopy, currentTarget, earliest);
            var start = GetNextStartTime(backlogCopy, releasedCopy, startedCopy, earliest, false);
            if(start == earliest)
            {
                found = start;
            }
            else
            {
                currentTarget = start.AddSeconds(-_reactionTime);
            }
        }

        var status = GetStatus(release, found.Value);
        return new LocatedSlot(release, found.Value, found.Value.AddSeconds(_duration), status);
    }

    /// <summary>
    /// Events are handled in this order: finishes, then starts, then releases. Capacity freed by a
    /// finish at a given moment can therefore be used by a start at that same moment. Events at
    /// exactly target are processed; the first event after target ends the loop.
    /// </summary>
    private void AdvanceTime
    (
        List<StationItem> backlog,
        List<StationItem> released,
        List<StationItem> started,
        DateTimeOffset current,
        DateTimeOffset target
    )
    {
        var advance = false;
        do
        {
            var i = RemoveFinished(started, current);
            i += StartEligible(released, started, current);
            i += ReleaseEligible(backlog, released, current);
            advance = true;
            // If anything moved, another event may now be due at the same moment, such as a start
            // waiting for a slot that was just freed, so the current time is allowed again;
            // otherwise only strictly later events count.
            var next = GetNextActionTime(backlog, released, started, current, i > 0);
            if(next == null || next > target)
            {
                advance = false;
                continue;
            }

            current = next.Value;
        } while(advance);
    }

    /// <summary>
    /// Starting at the backlog head, each item due for release before the candidate's earliest
    /// start, or due to start by then, uses up one spot. For example, with 2 spots and one backlog
    /// item releasing 30 s after the candidate with a 60 s reaction time, one spot is left and the
    /// release fits.
    /// </summary>
    private bool CanFitRelease
    (
        DateTimeOffset targetedRelease,
        int spotsAvailable,
        List<StationItem> backlog
    )
    {
        var earliest = targetedRelease.AddSeconds(_reactionTime);
        var i = 0;
        while(spotsAvailable > 0
              && i < backlog.Count
              && (backlog[i].ExpectedRelease < earliest || backlog[i].ExpectedStart <= earliest))
        {
            spotsAvailable--;
            i++;
        }

        return spotsAvailable > 0;
    }

    /// <summary>
    /// Counts the same way as CanFitRelease, for start capacity. Each item from the head that
    /// starts before the candidate's finish, or finishes by then, uses a spot. The backlog items
    /// are merged in by start time only when assessBacklog is set.
    /// </summary>
    private bool CanFitStart
    (
        DateTimeOffset targetedStart,
        int spotsAvailable,
        List<StationItem> backlog,
        List<StationItem> released,
        bool assessBacklog
    )
    {
        var finish = targetedStart.AddSeconds(_duration);
        List<StationItem> itemsInConcern;
        if(assessBacklog)
        {
            itemsInConcern = released.Concat(backlog).OrderBy(i => i.ExpectedStart).ToList();
        }
        else
        {
            itemsInConcern = released;
        }

        var i = 0;
        while(spotsAvailable > 0
              && i < itemsInConcern.Count
              && (itemsInConcern[i].ExpectedStart < finish || itemsInConcern[i].ExpectedFinish <= finish))
        {
            spotsAvailable--;
            i++;
        }

        return spotsAvailable > 0;
    }

    /// <summary>
    /// Because the lists are sorted, their heads hold the next release, start and finish. The
    /// result is null both when all lists are empty and when no head lies after current; Min over
    /// an empty sequence of nullables gives null.
    /// </summary>
    private static DateTimeOffset? GetNextActionTime
    (
        List<StationItem> backlog,
        List<StationItem> released,
        List<StationItem> started,
        DateTimeOffset current,
        bool includeCurrent
    )
    {
        var list = new List<DateTimeOffset>();
        if(backlog.Count > 0)
        {
            list.Add(backlog[0].ExpectedRelease);
        }

        if(released.Count > 0)
        {
            list.Add(released[0].ExpectedStart);
        }

        if(started.Count > 0)
        {
            list.Add(started[0].ExpectedFinish);
        }

        if(list.Count == 0)
        {
            return null;
        }

        if(includeCurrent)
        {
            return list.Where(t => t >= current).Select(t => (DateTimeOffset?) t).Min();
        }

        return list.Where(t => t > current).Select(t => (DateTimeOffset?) t).Min();
    }

    /// <summary>
    /// Returns current as soon as it lies before the next backlog release and leaves release
    /// capacity for the backlog items due soon. A full released queue makes it wait for the next
    /// event. An empty backlog means the release can happen at once.
    /// </summary>
    private DateTimeOffset GetNextReleaseTime
    (
        List<StationItem> backlog,
        List<StationItem> started,
        List<StationItem> released,
        DateTimeOffset earliest
    )
    {
        var current = earliest;
        DateTimeOffset? result = null;
        var totalCapacity = _limitsProvider.MaxReleased;
        do
        {
            var availableCapacity = totalCapacity - released.Count;
            if(availableCapacity <= 0)
            {
                var nextMakeTime = GetNextActionTime(backlog, released, started, current, false);
                var advanceUntil = nextMakeTime!.Value;
                AdvanceTime(backlog, released, started, current, advanceUntil);
                current = advanceUntil;
                continue;
            }

            var nextMatTime = backlog.Count == 0 ? null : (DateTimeOffset?) backlog[0].ExpectedRelease;
            if(nextMatTime == null)
            {
                result = DateTimeOffsetHelper.Max(current, earliest);
            }
            else if(current >= earliest && current < nextMatTime.Value && CanFitRelease(current, availableCapacity, backlog))
            {
                result = current;
            }
            else
            {
                AdvanceTime(backlog, released, started, current, nextMatTime.Value);
                current = nextMatTime.Value;
            }
        } while(result == null);

        return result.Value;
    }

    /// <summary>
    /// Like GetNextReleaseTime, but for start capacity, which may change with time through
    /// GetMaxStarted. The next start to compare with is the released head's start, or, when nothing
    /// is released, the backlog head's start. Here a candidate equal to that start is still
    /// accepted.
    /// </summary>
    private DateTimeOffset GetNextStartTime
    (
        List<StationItem> backlog,
        List<StationItem> released,
        List<StationItem> started,
        DateTimeOffset earliest,
        bool isReleased
    )
    {
        var currentTarget = earliest;
        DateTimeOffset? result = null;
        do
        {
            var availableCapacity = _limitsProvider.GetMaxStarted(currentTarget) - started.Count;

            if(availableCapacity <= 0)
            {
                var nextActionTime = GetNextActionTime(backlog, released, started, currentTarget, false);
                var advanceUntil = nextActionTime!.Value;
                AdvanceTime(backlog, released, started, currentTarget, advanceUntil);
                currentTarget = advanceUntil;
            }
            else
            {
                var releasedNextStart = released.Count == 0 ? null : (DateTimeOffset?) released[0].ExpectedStart;
                var matNextStart = backlog.Count == 0 ? null : (DateTimeOffset?) backlog[0].ExpectedStart;
                var nextTime = releasedNextStart ?? matNextStart;

                if(nextTime == null)
                {
                    result = DateTimeOffsetHelper.Max(currentTarget, earliest);
                }
                else if(currentTarget >= earliest
                        && currentTarget <= nextTime.Value
                        && CanFitStart(currentTarget, availableCapacity, backlog, released, !isReleased))
                {
                    result = currentTarget;
                }
                else
                {
                    AdvanceTime(backlog, released, started, currentTarget, nextTime.Value);
                    currentTarget = nextTime.Value;
                }
            }
        } while(result == null);

        return result.Value;
    }

    /// <summary>
    /// For example, with now at 10:00, a start at 10:00 gives Started, a release at 09:59 with a
    /// start at 10:02 gives Released, and a release at 10:03 gives Backlog.
    /// </summary>
    private SlotStatus GetStatus
    (
        DateTimeOffset release,
        DateTimeOffset start
    )
    {
        if(start == _current)
        {
            return SlotStatus.Started;
        }

        if(release <= _current)
        {
            return SlotStatus.Released;
        }

        return SlotStatus.Backlog;
    }

    private static void InsertReleased
    (
        List<StationItem> released,
        StationItem stationItem
    )
    {
        var index = 0;
        while(index < released.Count && released[index].ExpectedStart <= stationItem.ExpectedStart)
        {
            index++;
        }

        released.Insert(index, stationItem);
    }

    private static void InsertStarted
    (
        List<StationItem> started,
        StationItem stationItem
    )
    {
        var index = 0;
        while(index < started.Count && started[index].ExpectedFinish <= stationItem.ExpectedFinish)
        {
            index++;
        }

        started.Insert(index, stationItem);
    }

    private int ReleaseEligible
    (
        List<StationItem> backlog,
        List<StationItem> released,
        DateTimeOffset current
    )
    {
        var count = 0;
        var totalCapacity = _limitsProvider.MaxReleased;
        while(released.Count < totalCapacity && backlog.Count > 0 && backlog[0].ExpectedRelease <= current)
        {
            var stationItem = backlog[0];
            backlog.RemoveAt(0);
            // The entry is moved to the actual release moment with the same gaps. A plan of
            // release 10:00, start 10:01 and finish 10:06 that is released at 10:02 becomes start
            // 10:03 and finish 10:08.
            var expectedStartSeconds = (int) (stationItem.ExpectedStart - stationItem.ExpectedRelease).TotalSeconds;
            var durationSeconds = (int) (stationItem.ExpectedFinish - stationItem.ExpectedStart).TotalSeconds;
            var newExpectedStart = current.AddSeconds(expectedStartSeconds);
            var newExpectedFinish = newExpectedStart.AddSeconds(durationSeconds);
            var newStationItem = new StationItem(stationItem.MakeItem, current, newExpectedStart, newExpectedFinish);
            InsertReleased(released, newStationItem);
            count++;
        }

        return count;
    }

    private static int RemoveFinished
    (
        List<StationItem> started,
        DateTimeOffset current
    )
    {
        var count = 0;
        while(started.Count > 0 && started[0].ExpectedFinish <= current)
        {
            started.RemoveAt(0);
            count++;
        }

        return count;
    }

    private int StartEligible
    (
        List<StationItem> released,
        List<StationItem> started,
        DateTimeOffset current
    )
    {
        var count = 0;
        var totalCapacity = _limitsProvider.GetMaxStarted(current);
        while(started.Count < totalCapacity && released.Count > 0 && released[0].ExpectedStart <= current)
        {
            var stationItem = released[0];
            released.RemoveAt(0);
            var durationSeconds = (int) (stationItem.ExpectedFinish - stationItem.ExpectedStart).TotalSeconds;
            var newExpectedFinish = current.AddSeconds(durationSeconds);
            // Starting keeps the release time and the duration; only start and finish move to the
            // current moment.
            var newStationItem = new StationItem(stationItem.MakeItem, stationItem.ExpectedRelease, current, newExpectedFinish);
            InsertStarted(started, newStationItem);
            count++;
        }

        return count;
    }
}
