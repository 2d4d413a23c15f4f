/*
 * Decides when make items at one station are released, started and printed. Item and station
 * events from the monitor either move a single next-process time earlier or queue a print, and
 * return true when the worker should wake. ProcessAsync later releases items in order while
 * release spots last and auto-starts items from other stations when the station allows it. It then
 * prints queued items. It returns the milliseconds until the next due time, 0 when due, or -1 when
 * nothing is scheduled. Scheduling and print queuing happen only on the station's primary device.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Settings.Site;
using Dorroza.Printing.Documents;
using Dorroza.State.Services.Monitoring.Automation;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Monitoring.Queue;
using Station = Dorroza.Settings.Site.Station;

internal class MakeQueueMonitorProcessor : IMakeQueueMonitorProcessor
{
    public MakeQueueMonitorProcessor(IMakeQueue queue, Station station, IMakeItemReleaseEvaluator itemReleaseEvaluator, IStateServiceInternal stateService, IMakeItemPrinter printer, IPrimaryStationDeviceTracker primaryStationDeviceTracker, IState state, IAutomationStatus automationStatus, ITimeProvider timeProvider, ILogger logger)
    {
        _automationStatus = automationStatus;
        _itemReleaseEvaluator = itemReleaseEvaluator;
        _itemsToPrint = new();
        _logger = logger;
        // The first pass is due immediately, so the backlog is checked at once.
        _nextProcess = timeProvider.GetLocalNow();
        _primaryStationDeviceTracker = primaryStationDeviceTracker;
        _printer = printer;
        _queue = queue;
        _state = state;
        _stateService = stateService;
        _station = station;
        _timeProvider = timeProvider;
    }

    internal int ItemsToPrintCount => _itemsToPrint.Count;
    internal DateTimeOffset? NextProcess => _nextProcess;

    /// <summary>
    /// Only first-step items are scheduled here; items of later steps are scheduled when they
    /// become the current step.
    /// </summary>
    public bool OnItemAdded(IMakeItem item) =>
        _primaryStationDeviceTracker.IsPrimaryStationDevice
         && item.IsFirstStep
         && UpdateNextProcess(item.ExpectedReleaseTime);

    public bool OnItemChanged(MakeItemChangeType type, IMakeItem item)
    {
        if (!_primaryStationDeviceTracker.IsPrimaryStationDevice)
            return false;

        var wake = false;
        if (type == MakeItemChangeType.ExpectedTiming)
        {
            if (!item.IsReleased)
                wake = UpdateNextProcess(item.ExpectedReleaseTime);
        }
        else if (type == MakeItemChangeType.IsCurrentStep)
        {
            if (item.IsCurrentStep)
                wake = UpdateNextProcess(_timeProvider.GetLocalNow());
        }
        else if (type == MakeItemChangeType.Status || type == MakeItemChangeType.Released)
        {
            if (IsPrintTriggered(item))
            {
                _logger.LogDebug("Queuing {Status} triggered print of {Name}", item.Status, item.Name);
                _itemsToPrint.Enqueue(item);
                wake = true;
            }

            // An item that starts, or a released item that finishes without having been started,
            // schedules an immediate pass.
            if (item.Status == Status.InProgress && !item.IsRejected && !item.IsRecalled)
                wake |= UpdateNextProcess(_timeProvider.GetLocalNow());
            else if (item.Status == Status.Finished && item.IsReleased && !item.IsStarted)
                wake |= UpdateNextProcess(_timeProvider.GetLocalNow());
        }

        return wake;
    }

    public async Task<int> ProcessAsync()
    {
        var wait = await ProcessReleaseAsync();
        // Queued prints are drained on every pass, even when release is not yet due.
        while (_itemsToPrint.TryDequeue(out var item))
            await _printer.PrintAsync(item);

        return wait;
    }

    /// <summary>
    /// With resetOnDue, the due time is cleared before releasing, so triggers raised during the
    /// pass set a fresh time instead of being absorbed by the old one. Example: a due time 250.3 ms
    /// away gives 251, rounded up so the worker does not wake just early.
    /// </summary>
    private int GetReleaseWait(bool resetOnDue)
    {
        if (!_primaryStationDeviceTracker.IsPrimaryStationDevice)
            return -1;

        using (_lockObject.EnterScope())
        {
            if (_nextProcess == null)
                return -1;

            var nextProcess = _nextProcess.Value;

            // An empty backlog drops the schedule entirely; the next add or change has to set it
            // again.
            if (_queue.BacklogCount == 0)
            {
                _logger.LogDebug("Make queue processing found no items in backlog to release.");
                _nextProcess = null;
                return -1;
            }

            var now = _timeProvider.GetLocalNow();
            if (nextProcess <= now)
            {
                if (resetOnDue)
                    _nextProcess = null;

                return 0;
            }

            return (int)Math.Ceiling((nextProcess - now).TotalMilliseconds);
        }
    }

    private static bool IsPrintTriggered(IMakeItem makeItem)
    {
        // Canceled, recalled and rejected items never print, whatever their trigger.
        if (makeItem.IsCanceled || makeItem.IsRecalled || makeItem.IsRejected || makeItem.RejectionAcknowledged)
            return false;

        return makeItem.PrintTrigger switch
        {
            PrintTrigger.Release => makeItem.Status == Status.Pending && makeItem.IsReleased,
            PrintTrigger.Start => makeItem.Status == Status.InProgress,
            PrintTrigger.Finish => makeItem.Status == Status.Finished,
            _ => false,
        };
    }

    private async Task<int> ProcessReleaseAsync()
    {
        var wait = GetReleaseWait(true);
        if (wait != 0)
        {
            _logger.LogDebug("Make queue not due for release processing for another {Wait} ms.", wait);
            return wait;
        }

        var items = await ReleaseItemsAsync();
        if (items.Count > 0)
            await StartItemsAsync(items);

        // Reads any time set during this pass, such as for an item not yet releasable, without
        // clearing it.
        return GetReleaseWait(false);
    }

    private async Task<List<IMakeItem>> ReleaseItemsAsync()
    {
        List<IMakeItem> itemsToAutoStart = [];
        // A station with no release limit set allows one released item. Example: a limit of 3 with
        // 1 already released leaves 2 spots.
        var spotsAvailable = _station.ReleasedItems.GetValueOrDefault(1) - _queue.ReleasedCount;
        _logger.LogDebug("{Count} release spot(s) available.", spotsAvailable);

        // Items of later steps sort first because false orders before true. Ties are then broken
        // by expected release time and order rank.
        var items = _queue.GetItems(Status.Pending)
            .Where(i => i.IsCurrentStep && !i.IsReleased)
            .Select(i => new { Item = i, Order = _state.GetOrder(i.Order) })
            .OrderBy(i => i.Item.IsFirstStep)
            .ThenBy(i => i.Item.ExpectedReleaseTime)
            .ThenBy(i => i.Order.Rank)
            .Select(i => i.Item)
            .ToList();

        MakeItemReleaseContext context = new();

        foreach (var i in items)
        {
            var release = false;
            var autoStart = false;
            if (i.IsFirstStep)
            {
                // Stopping at the first first-step item that cannot go keeps the release order, so
                // a later item is never released ahead of an earlier one.
                if (_automationStatus.IsRunning && i.Automation?.ReleaseTime != null)
                {
                    _logger.LogDebug("Halting make item release pending automation.");
                    break;
                }

                if (spotsAvailable <= 0)
                    break;

                if (_itemReleaseEvaluator.CanRelease(i, context))
                    release = true;
                else
                {
                    // The blocked item's expected time becomes the next wake-up, unless an earlier
                    // time is already set.
                    UpdateNextProcess(i.ExpectedReleaseTime);
                    break;
                }
            }
            else
            {
                // Items of later steps are released whatever the spot count, but they still use
                // spots. They can push spotsAvailable below zero and so block first-step items.
                release = true;
                if (_station.AutoStartItemsFromOtherStations)
                {
                    autoStart = true;
                    itemsToAutoStart.Add(i);
                }
            }

            if (release)
            {
                // Quantity counts as that many spots. With 2 spots, an item of quantity 2 fills
                // them, and the next first-step item stops the loop.
                spotsAvailable -= i.Quantity;
                if (!i.IsReleased)
                {
                    ReleaseMakeItem releaseMakeItem = new()
                    {
                        Station = _station.Number,
                        Item = i.Id,
                        AutoStartItem = autoStart,
                    };

                    try
                    {
                        await _stateService.ReleaseMakeItemAsync(releaseMakeItem);
                    }
                    catch (AlreadyReleasedException ex)
                    {
                        _logger.LogWarning("Make Item {Item} already released, skipping.", ex.ItemId);
                    }
                }
            }
        }

        return itemsToAutoStart;
    }

    /// <summary>
    /// Re-reads each item from the queue so an item already started by its release call is not
    /// started again.
    /// </summary>
    private async Task StartItemsAsync(IEnumerable<IMakeItem> items)
    {
        foreach (var i in items)
        {
            if (!_queue.GetItem(i.Id).IsStarted)
            {
                StartMakeItem startMakeItem = new()
                {
                    Station = _station.Number,
                    Item = i.Id,
                };

                await _stateService.StartMakeItemAsync(startMakeItem);
            }
        }
    }

    /// <summary>
    /// Keeps only the earliest requested time. It returns true when the time moved earlier or was
    /// unset, which is the caller's cue to wake the worker.
    /// </summary>
    private bool UpdateNextProcess(DateTimeOffset time)
    {
        using (_lockObject.EnterScope())
        {
            if (_nextProcess == null || time < _nextProcess)
            {
                _nextProcess = time;
                _logger.LogDebug("Make queue next process updated to {Time}.", time);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A raised release limit schedules an immediate pass so the new spots are used. If either
    /// limit is unset, the lifted comparison is false and nothing is scheduled.
    /// </summary>
    public bool UpdateStation(Station newStation)
    {
        var currentStation = _station;
        _station = newStation;

        var raised = newStation.ReleasedItems > currentStation.ReleasedItems;
        if (raised)
            UpdateNextProcess(_timeProvider.GetLocalNow());

        return raised;
    }

    private readonly IAutomationStatus _automationStatus;
    private readonly ConcurrentQueue<IMakeItem> _itemsToPrint;
    private readonly Lock _lockObject = new();
    private readonly ILogger _logger;
    private DateTimeOffset? _nextProcess;
    private readonly IPrimaryStationDeviceTracker _primaryStationDeviceTracker;
    private readonly IMakeItemPrinter _printer;
    private readonly IMakeItemReleaseEvaluator _itemReleaseEvaluator;
    private readonly IMakeQueue _queue;
    private readonly IState _state;
    private readonly IStateServiceInternal _stateService;
    private Station _station;
    private readonly ITimeProvider _timeProvider;
}
