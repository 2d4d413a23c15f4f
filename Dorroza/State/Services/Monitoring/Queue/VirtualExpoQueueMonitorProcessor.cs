/*
 * Processes an expo station that has no physical device by keeping its own schedule. The
 * evaluation and change methods queue orders to release or print and move a shared next-process
 * time earlier, returning true when they did so. ProcessAsync does nothing until that time, then
 * finishes orders that are ready, releases queued orders and prints queued orders. It returns the
 * milliseconds until the next pass, 0 for at once, or -1 when nothing is scheduled. _nextProcess
 * is guarded by the lock, and the two ConcurrentQueues are filled by the event methods and drained
 * by each pass.
 */
using Microsoft.Extensions.Logging;
using Dorroza.Printing.Documents;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State.Services.Monitoring.Queue;

internal class VirtualExpoQueueMonitorProcessor : IExpoQueueMonitorProcessor
{
    // =========================================================================
    // FIELDS
    // =========================================================================

    private readonly ILogger _logger;
    private readonly ITimeProvider _timeProvider;
    private readonly Lock _lockObject;
    private readonly ConcurrentQueue<IExpoOrder> _ordersToPrint;
    private readonly ConcurrentQueue<IExpoOrder> _ordersToRelease;
    private readonly IExpoOrderPrinter _printer;
    private readonly IExpoQueue _queue;
    private readonly IStateServiceInternal _stateService;
    private readonly int _station;
    /// <summary>
    /// Null means no pass is scheduled; any earlier time set by UpdateNextProcess replaces it.
    /// </summary>
    private DateTimeOffset? _nextProcess;

    // =========================================================================
    // PROPERTIES
    // =========================================================================

    /// <remarks>For unit testing.</remarks>
    internal int OrdersToReleaseCount => _ordersToRelease.Count;

    // =========================================================================
    // METHODS
    // =========================================================================

    public VirtualExpoQueueMonitorProcessor(
        IExpoQueue queue,
        int station,
        IStateServiceInternal stateService,
        IExpoOrderPrinter printer,
        ITimeProvider timeProvider,
        ILogger logger)
    {
        // Data validation

        // Action
        _logger = logger;
        _timeProvider = timeProvider;
        _lockObject = new Lock();
        // Starting at the construction time makes the first ProcessAsync call run a pass at once.
        _nextProcess = timeProvider.GetLocalNow();
        _ordersToPrint = new ConcurrentQueue<IExpoOrder>();
        _ordersToRelease = new ConcurrentQueue<IExpoOrder>();
        _printer = printer;
        _queue = queue;
        _stateService = stateService;
        _station = station;
    }

    /// <inheritdoc />
    public bool EvaluateItem(IExpoItem item)
    {
        // Complete order items.
        if (item.ExpoOrder.IsFinished)
        {
            // Items of finished orders schedule nothing.
            return false;
        }

        if (item.IsExpoOnly)
        {
            // Release the item order after specified number of seconds based on release time.
            if (item.IsReleased)
            {
                // Example: an expo-only item released at 12:00:00 with Duration 90 is due at
                // 12:01:30, and a pass is scheduled for then if nothing is sooner.
                var finishTime = GetExpectedFinishTime(item);
                return UpdateNextProcess(finishTime);
            }
        }
        else if (item.IsCanceled)
        {
            // Process immediately so related orders can still be finished.
            return UpdateNextProcess(_timeProvider.GetLocalNow());
        }
        else if (item.MakeStatus == Status.Finished)
        {
            var finishTime = GetExpectedFinishTime(item);
            return UpdateNextProcess(finishTime);
        }

        // Unreleased expo-only items and made items whose make is not finished schedule nothing
        // yet.
        return false;
    }

    /// <inheritdoc />
    public bool EvaluateOrder(IExpoOrder order)
    {
        // Complete order items.
        if (order.IsFinished)
        {
            return false;
        }

        if (!order.IsReleased)
        {
            // Only pending orders that are expo only, or whose first releasing item is expo only,
            // are released by this processor.
            if (order.Status == Status.Pending &&
                (order.IsExpoOnly || order.FirstReleasingItemIsExpoOnly()))
            {
                // The order may change before the pass runs, so ProcessCoreAsync checks again that
                // it is pending and unreleased before releasing it.
                _ordersToRelease.Enqueue(order);

                // Process immediately.
                return UpdateNextProcess(_timeProvider.GetLocalNow());
            }
        }

        return false;
    }

    /// <inheritdoc />
    public bool OnOrderChanged(ExpoOrderChangeType type, IExpoOrder order)
    {
        // Action
        switch (type)
        {
            case ExpoOrderChangeType.Status:
            case ExpoOrderChangeType.Released:
                // Orders without a print trigger are never queued for printing.
                if (order.PrintTrigger == PrintTrigger.None)
                {
                    return false;
                }

                // Already canceled.
                if (order.IsCanceled)
                {
                    return false;
                }

                // A Released change meets the Release trigger; Start and Finish triggers depend
                // only on the order's current status, whichever change type arrived.
                if (IsPrintTriggered(order, type == ExpoOrderChangeType.Released))
                {
                    _ordersToPrint.Enqueue(order);
                    return UpdateNextProcess(_timeProvider.GetLocalNow());
                }
                break;
        }

        return false;
    }

    /// <inheritdoc />
    public async Task<int> ProcessAsync()
    {
        using (_lockObject.EnterScope())
        {
            if (!_nextProcess.HasValue)
            {
                // -1 tells the caller that no pass is scheduled.
                return -1;
            }

            var now = _timeProvider.GetLocalNow();
            if (_nextProcess.Value > now)
            {
                // Example: the next pass is 250.4 ms away, so 251 is returned and no work runs.
                return (int)Math.Ceiling((_nextProcess.Value - now).TotalMilliseconds);
            }

            // The time is cleared while locked so that any UpdateNextProcess call during the pass
            // sets a new time instead of being lost.
            _nextProcess = null;
        }

        // The pass runs outside the lock, so event methods can queue work and schedule while it
        // runs.
        await ProcessCoreAsync();

        using (_lockObject.EnterScope())
        {
            if (!_nextProcess.HasValue)
            {
                return -1;
            }

            // A time that passed during the pass yields 0 rather than a negative value, which
            // keeps it apart from -1.
            return Math.Max(
                (int)Math.Ceiling((_nextProcess.Value - _timeProvider.GetLocalNow()).TotalMilliseconds), 0);
        }
    }

    private static bool CanFinishOrder(IExpoOrder order, DateTimeOffset now, ref DateTimeOffset? nextDue)
    {
        if (order.IsCanceled)
        {
            // Canceled orders can finish at once, without checking their items.
            return true;
        }

        // Canceled items are ignored; an order whose items are all canceled passes the loop and
        // finishes.
        var items = order.Items.Where(i => !i.IsCanceled);
        foreach (var item in items)
        {
            // All items must be released.
            if (!item.IsReleased)
            {
                return false;
            }

            // All items must be made unless expo only.
            if (item.MakeStatus != Status.Finished && !item.IsExpoOnly)
            {
                return false;
            }

            // All items must be past their expected finish time.
            var expectedFinish = GetExpectedFinishTime(item);
            if (expectedFinish > now)
            {
                // nextDue keeps the earliest pending finish time across all orders in the pass;
                // each order adds at most one time, from its first item not yet due.
                if (nextDue == null || expectedFinish < nextDue.Value)
                {
                    nextDue = expectedFinish;
                }
                return false;
            }
        }

        return true;
    }

    private async Task FinishOrderAsync(IExpoOrder expoOrder)
    {
        var finishOrder = new ExpoOrder
        {
            Id = expoOrder.Id,
            Order = expoOrder.Order.Id,
            Station = expoOrder.Station
        };
        await _stateService.FinishExpoOrderAsync(finishOrder);
    }

    private async Task FinishOrdersAsync()
    {
        var now = _timeProvider.GetLocalNow();
        DateTimeOffset? nextDue = null;

        // Finished orders are skipped before any checks run.
        var unfinishedOrders = _queue.GetOrders().Where(i => !i.IsFinished);

        foreach (var order in unfinishedOrders)
        {
            if (CanFinishOrder(order, now, ref nextDue))
            {
                // Orders are finished one at a time, each awaited before the next is checked.
                await FinishOrderAsync(order);
            }
        }

        // Rescheduling at the earliest pending finish lets orders waiting on durations finish
        // without any further event.
        if (nextDue != null)
        {
            // Update next process time if not already sooner.
            UpdateNextProcess(nextDue.Value);
        }
    }

    /// <summary>
    /// Gets the expected finish time for an item based on its release time and duration.
    /// </summary>
    private static DateTimeOffset GetExpectedFinishTime(IExpoItem item)
    {
        // If the item is expo only, it will be finished after its duration.
        if (item.IsExpoOnly)
        {
            // Expo-only items must have a released time here, since Value on an empty nullable
            // throws.
            var releasedTime = item.ReleasedTime!.Value; // Released time is provided by state service.
            return releasedTime.AddSeconds(item.Duration);
        }
        else
        {
            var makeFinishedTime = item.MakeFinishedTime!.Value; // Make finished time is provided by state service.
            // Made items need a make finished time, and their duration counts from that moment.
            return makeFinishedTime.AddSeconds(item.Duration);
        }
    }

    /// <summary>
    /// Gets whether the order meets its print trigger status.
    /// </summary>
    private static bool IsPrintTriggered(IExpoOrder order, bool released)
    {
        // Unknown trigger values count as not triggered.
        return order.PrintTrigger switch
        {
            PrintTrigger.Release => released,
            PrintTrigger.Start => order.Status == Status.InProgress,
            PrintTrigger.Finish => order.Status == Status.Finished,
            _ => false
        };
    }

    private async Task ProcessCoreAsync()
    {
        // Finish orders.
        await FinishOrdersAsync();

        // Release orders.
        while (_ordersToRelease.TryDequeue(out var expoOrder))
        {
            // Orders released or no longer pending since they were queued are dropped without a
            // call.
            if (expoOrder.Status == Status.Pending && !expoOrder.IsReleased)
            {
                await ReleaseOrderAsync(expoOrder);
            }
        }

        // Print orders.
        while (_ordersToPrint.TryDequeue(out var expoOrder))
        {
            // Orders print in the order they were queued; each print is awaited before the next.
            await _printer.PrintAsync(expoOrder);
        }
    }

    private async Task ReleaseOrderAsync(IExpoOrder order)
    {
        // The station is this processor's own number, not the station stored on the order.
        var releaseOrder = new ReleaseExpoOrder
        {
            Id = order.Id,
            Order = order.Order.Id,
            Station = _station,
            ExpoOnlyItemsOnly = true
        };
        try
        {
            await _stateService.ReleaseExpoOrderAsync(releaseOrder);
        }
        catch (AlreadyReleasedException exception)
        {
            // An order already released is logged and skipped so the rest of the release queue is
            // still processed.
            _logger.LogWarning("Expo Order {Order} already released, skipping.", exception.ItemId);
        }
    }

    private bool UpdateNextProcess(DateTimeOffset time)
    {
        using (_lockObject.EnterScope())
        {
            // Example: with the next pass at 12:00:10, a time of 12:00:05 replaces it and returns
            // true, while 12:00:20 leaves it and returns false.
            if (!_nextProcess.HasValue || time < _nextProcess.Value)
            {
                _nextProcess = time;

                // Set signal to process ASAP.
                return true;
            }
        }
        return false;
    }
}
