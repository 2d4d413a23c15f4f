/*
 * Simulates a make station by advancing queue items on a timer, releasing, starting and finishing
 * them as their expected times pass, and printing items whose print trigger is reached. The change
 * callbacks only pull _nextProcess earlier and queue prints. ProcessAsync is polled and returns
 * the milliseconds until the next due time, or -1 when nothing is scheduled. _nextProcess is
 * shared state guarded by _lockObject. It is cleared before each pass, so times set by callbacks
 * during the pass merge with the pass's own result.
 */
using System.Collections.Concurrent;
using Dorroza.Printing.Documents;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Monitoring.Queue;
using Station = Dorroza.Settings.Site.Station;

internal class VirtualMakeQueueMonitorProcessor : IMakeQueueMonitorProcessor
{
    private readonly ILogger _logger;
    private readonly ITimeProvider _timeProvider;
    /// <summary>
    /// Filled by the change callbacks and drained in ProcessAsync.
    /// </summary>
    private readonly ConcurrentQueue<IMakeItem> _itemsToPrint;
    private readonly Lock _lockObject;
    /// <summary>
    /// Null means nothing is scheduled; it starts at construction time, so the first ProcessAsync
    /// call runs a pass at once.
    /// </summary>
    private DateTimeOffset? _nextProcess;
    private readonly IMakeItemPrinter _printer;
    private readonly IMakeQueue _queue;
    private readonly IStateServiceInternal _stateService;

    public VirtualMakeQueueMonitorProcessor(IMakeQueue queue, IStateServiceInternal stateService, IMakeItemPrinter printer, ITimeProvider timeProvider, ILogger logger)
    {
        _logger = logger;
        _timeProvider = timeProvider;
        _itemsToPrint = [];
        _lockObject = new Lock();
        _nextProcess = _timeProvider.GetLocalNow();
        _printer = printer;
        _queue = queue;
        _stateService = stateService;
    }

    internal int ItemsToPrintCount => _itemsToPrint.Count;

    internal DateTimeOffset? NextProcess => _nextProcess;

    public bool OnItemAdded(IMakeItem item)
    {
        // Only first-step items schedule from their release time; other items report no change.
        return item.IsFirstStep && UpdateNextProcess(item.ExpectedReleaseTime);
    }

    public bool OnItemChanged(MakeItemChangeType type, IMakeItem item)
    {
        var updated = false;
        if (type == MakeItemChangeType.Canceled)
        {
            // A cancellation asks for a pass now, and that pass finishes the canceled item.
            updated = UpdateNextProcess(_timeProvider.GetLocalNow());
        }
        else if (type == MakeItemChangeType.ExpectedTiming)
        {
            // Picks the next milestone: release time if not released, start time if released but
            // not started, otherwise finish time.
            var expectedProcessTime = !item.IsReleased ? item.ExpectedReleaseTime : (!item.IsStarted ? item.ExpectedStartTime : item.ExpectedFinishTime);
            updated = UpdateNextProcess(expectedProcessTime);
        }
        else if (type == MakeItemChangeType.IsCurrentStep)
        {
            if (item.IsCurrentStep)
            {
                updated = UpdateNextProcess(_timeProvider.GetLocalNow());
            }
        }
        else if (type == MakeItemChangeType.Status || type == MakeItemChangeType.Released)
        {
            if (IsPrintTriggered(item))
            {
                _itemsToPrint.Enqueue(item);
                updated = true;
            }
            if (item.Status == Status.InProgress)
            {
                var expectedFinishTime = GetExpectedFinishTime(item);
                // The |= keeps a true result from queuing a print.
                updated |= UpdateNextProcess(expectedFinishTime);
            }
        }
        return updated;
    }

    public async Task<int> ProcessAsync()
    {
        // The wait is computed before printing, so time spent printing is not subtracted from it.
        var wait = await ProcessItemsAsync();
        while (_itemsToPrint.TryDequeue(out var itemToPrint))
        {
            await _printer.PrintAsync(itemToPrint);
        }
        return wait;
    }

    private async Task FinishItemAsync(IMakeItem item)
    {
        var command = new FinishMakeItem()
        {
            Item = item.Id,
            Station = item.Station
        };
        await _stateService.FinishMakeItemAsync(command);
    }

    private static DateTimeOffset GetExpectedFinishTime(IMakeItem item)
    {
        // StartedTime must be set; Duration is in seconds, so a start at 10:00:00 with 90 gives
        // 10:01:30.
        return item.StartedTime!.Value.AddSeconds(item.Duration);
    }

    private static bool IsPrintTriggered(IMakeItem makeItem)
    {
        // Canceled or recalled items never print, whatever their trigger.
        if (makeItem.IsCanceled || makeItem.IsRecalled)
        {
            return false;
        }
        return makeItem.PrintTrigger switch
        {
            PrintTrigger.Release => makeItem.Status == Status.Pending && makeItem.IsReleased,
            PrintTrigger.Start => makeItem.Status == Status.InProgress,
            PrintTrigger.Finish => makeItem.Status == Status.Finished,
            _ => false,
        };
    }

    private async Task<int> ProcessItemsAsync()
    {
        using (_lockObject.EnterScope())
        {
            if (!_nextProcess.HasValue)
            {
                return -1;
            }
            var time = _timeProvider.GetLocalNow();
            if (_nextProcess.Value > time)
            {
                // Rounded up, so a time still in the future never yields 0; 1.2 ms returns 2.
                return (int)Math.Ceiling((_nextProcess.Value - time).TotalMilliseconds);
            }
            // Cleared under the lock before the pass; the lock is not held while the pass awaits,
            // which lets callbacks fired meanwhile set a new time.
            _nextProcess = null;
        }

        await ProcessItemsCoreAsync();

        using (_lockObject.EnterScope())
        {
            if (!_nextProcess.HasValue)
            {
                return -1;
            }
            // A due time already passed returns 0, meaning poll again at once.
            return Math.Max((int)Math.Ceiling((_nextProcess.Value - _timeProvider.GetLocalNow()).TotalMilliseconds), 0);
        }
    }

    private async Task ProcessItemsCoreAsync()
    {
        DateTimeOffset? nextProcess = null;
        foreach (var item in _queue.GetItems().Where(i => i.Status != Status.Finished))
        {
            if (item.IsCanceled)
            {
                await FinishItemAsync(item);
                continue;
            }
            switch (item.Status)
            {
                case Status.Pending:
                    var now = _timeProvider.GetLocalNow();
                    // Release time if still unreleased and in the future, else start time if in
                    // the future, else null, meaning start now; if released with start at 10:05
                    // and now is 10:00, 10:05 is scheduled.
                    var pendingDue = !item.IsReleased && item.ExpectedReleaseTime > now ? item.ExpectedReleaseTime
                        : (item.ExpectedStartTime > now ? item.ExpectedStartTime : (DateTimeOffset?)null);
                    if (!item.IsReleased && item.ExpectedReleaseTime <= now)
                    {
                        // Release happens once its time passes, even when the start time is still
                        // ahead.
                        await ReleaseItemAsync(item);
                    }
                    if (pendingDue.HasValue)
                    {
                        if (!nextProcess.HasValue || pendingDue.Value < nextProcess.Value)
                        {
                            nextProcess = pendingDue.Value;
                        }
                        break;
                    }
                    // A pending item whose release and start times have been reached is started
                    // now, so its finish time is the next due time for it.
                    await StartItemAsync(item);
                    // StartedTime must be set by the start command before this call, or the
                    // dereference in GetExpectedFinishTime throws.
                    var expectedStart = GetExpectedFinishTime(item);
                    if (!nextProcess.HasValue || expectedStart < nextProcess.Value)
                    {
                        nextProcess = expectedStart;
                    }
                    break;
                case Status.InProgress:
                    var expectedFinish = GetExpectedFinishTime(item);
                    // An item that is overdue is finished and adds no due time.
                    if (expectedFinish <= _timeProvider.GetLocalNow())
                    {
                        await FinishItemAsync(item);
                    }
                    else if (!nextProcess.HasValue || expectedFinish < nextProcess.Value)
                    {
                        nextProcess = expectedFinish;
                    }
                    break;
                default:
                    break;
            }
        }
        if (nextProcess.HasValue)
        {
            // UpdateNextProcess keeps whichever is earlier, this result or a time set by a
            // callback during the pass.
            UpdateNextProcess(nextProcess.Value);
        }
    }

    private async Task ReleaseItemAsync(IMakeItem item)
    {
        var command = new ReleaseMakeItem
        {
            Item = item.Id,
            Station = item.Station
        };
        try
        {
            await _stateService.ReleaseMakeItemAsync(command);
        }
        catch (AlreadyReleasedException ex)
        {
            // An item already released is logged, and the pass carries on.
            _logger.LogWarning("Make Item {Item} already released, skipping.", ex.ItemId);
        }

    }

    private async Task StartItemAsync(IMakeItem item)
    {
        var command = new StartMakeItem
        {
            Item = item.Id,
            Station = item.Station
        };
        await _stateService.StartMakeItemAsync(command);
    }

    private bool UpdateNextProcess(DateTimeOffset time)
    {
        using (_lockObject.EnterScope())
        {
            // Only ever moves the time earlier: with 10:05 held, 10:10 leaves it unchanged and
            // returns false.
            if (!_nextProcess.HasValue || time < _nextProcess.Value)
            {
                _nextProcess = time;
                return true;
            }
        }
        return false;
    }

    public bool UpdateStation(Station newStation)
    {
        // Station changes never affect this processor.
        return false;
    }
}
