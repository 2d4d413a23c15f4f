/*
 * Queues expo orders for release and for triggered printing, then carries out both work items on a
 * later ProcessAsync call. EvaluateOrder and OnOrderChanged do the intake. They act only on the
 * station's primary device and add matching orders to one of two lists under a shared lock. They
 * return true so the caller knows there is work. ProcessAsync then releases due orders before
 * printing queued ones, and returns how long to wait before the next release pass, or -1 when
 * nothing is waiting. Service calls are awaited outside the lock, on copies taken inside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.State;
using Dorroza.Printing.Documents;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Monitoring.Queue;

internal class ExpoQueueMonitorProcessor : IExpoQueueMonitorProcessor
{
    public ExpoQueueMonitorProcessor(int station, IStateServiceInternal stateService, IExpoOrderPrinter printer, IPrimaryStationDeviceTracker primaryStationDeviceTracker, ITimeProvider timeProvider, ILogger logger)
    {
        _logger = logger;
        _ordersToPrint = [];
        _ordersToRelease = [];
        _primaryStationDeviceTracker = primaryStationDeviceTracker;
        _printer = printer;
        _stateService = stateService;
        _station = station;
        _timeProvider = timeProvider;
    }

    internal int OrdersToReleaseCount => _ordersToRelease.Count;

    /// <summary>
    /// Items are tracked on virtual stations only, so a device-run station has nothing to do here.
    /// </summary>
    public bool EvaluateItem(IExpoItem item) => false;

    /// <summary>
    /// An order qualifies when it is pending and unreleased, and either it or the first item it
    /// would release is expo-only. A qualifying order is added to the release list and the method
    /// returns true. Every other order, and every call on a secondary device, returns false.
    /// </summary>
    public bool EvaluateOrder(IExpoOrder order)
    {
        if (!_primaryStationDeviceTracker.IsPrimaryStationDevice)
            return false;

        if (!order.IsReleased && order.Status == Status.Pending)
        {
            if (order.IsExpoOnly || order.FirstReleasingItemIsExpoOnly())
            {
                using (_lockObject.EnterScope())
                    _ordersToRelease.Add(order);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only Released and Status changes can queue a print. Canceled or recalled orders are never
    /// printed, even when the trigger matches.
    /// </summary>
    public bool OnOrderChanged(ExpoOrderChangeType type, IExpoOrder order)
    {
        // Any other change type falls through to the trace at the end and returns false.
        switch (type)
        {
            case ExpoOrderChangeType.Released:
            case ExpoOrderChangeType.Status:
                // Each rejection below is logged at trace level with its own reason, so a missing
                // print can be traced in the logs.
                if (order.PrintTrigger == PrintTrigger.None)
                {
                    _logger.LogTrace("Not processing {Type} change to order {OrderId} due to no print trigger.", type, order.Id);
                    return false;
                }

                if (!_primaryStationDeviceTracker.IsPrimaryStationDevice)
                {
                    _logger.LogTrace("Not processing {Type} change to order {OrderId} due to not being primary station device.", type, order.Id);
                    return false;
                }

                if (order.IsCanceled)
                {
                    _logger.LogTrace("Not processing {Type} change to order {OrderId} due to it being canceled.", type, order.Id);
                    return false;
                }

                if (order.IsRecalled)
                {
                    _logger.LogTrace("Not processing {Type} change to order {OrderId} due to it being recalled.", type, order.Id);
                    return false;
                }

                // A queued order is printed by PrintOrdersAsync on the next ProcessAsync call, not
                // here.
                if (IsPrintTriggered(order, type))
                {
                    _logger.LogDebug("Queuing triggered print for order {OrderId}.", order.Id);
                    using (_lockObject.EnterScope())
                        _ordersToPrint.Add(order);

                    return true;
                }

                _logger.LogTrace("Not processing {Type} change to order {OrderId} due to no print trigger match.", type, order.Id);
                return false;
        }

        _logger.LogTrace("Not processing {Type} change to order {OrderId}.", type, order.Id);
        return false;
    }

    /// <summary>
    /// The returned value is the release wait only; printing does not affect when the caller should
    /// run again.
    /// </summary>
    public async Task<int> ProcessAsync()
    {
        var wait = await ReleaseOrdersAsync();
        await PrintOrdersAsync();

        return wait;
    }

    /// <summary>
    /// Release fires on Released only. Start and Finish fire on Status, so an
    /// order that is added already started or finished does not print.
    /// </summary>
    private static bool IsPrintTriggered(IExpoOrder order, ExpoOrderChangeType changeType)
    {
        return order.PrintTrigger switch
        {
            PrintTrigger.Release => changeType == ExpoOrderChangeType.Released,
            PrintTrigger.Start => changeType == ExpoOrderChangeType.Status && order.Status == Status.InProgress && order.IsStarted,
            PrintTrigger.Finish => changeType == ExpoOrderChangeType.Status && order.Status == Status.Finished,
            _ => false,
        };
    }

    private async Task PrintOrdersAsync()
    {
        List<IExpoOrder> orders;

        // The list is copied and cleared inside the lock. Orders queued while printing runs
        // therefore wait for the next pass rather than being printed twice or dropped by the
        // Clear.
        using (_lockObject.EnterScope())
        {
            if (_ordersToPrint.Count == 0)
                return;

            orders = _ordersToPrint.ToList();
            _logger.LogInformation("Printing {Count} triggered orders.", orders.Count);
            _ordersToPrint.Clear();
        }

        foreach (var o in orders)
        {
            // A failed print is logged and the loop moves on, so one printer error does not block
            // the remaining orders. The failed order is not queued again.
            try
            {
                await _printer.PrintAsync(o);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to print triggered order {OrderId}.", o.Id);
            }
        }
    }

    /// <summary>
    /// Asks the state service to release only the order's expo-only items at this station. An order
    /// already released elsewhere is logged and skipped; any other exception propagates to
    /// ProcessAsync's caller.
    /// </summary>
    private async Task ReleaseOrderAsync(IExpoOrder order)
    {
        ReleaseExpoOrder releaseExpoOrder = new()
        {
            Id = order.Id,
            Order = order.Order.Id,
            Station = _station,
            ExpoOnlyItemsOnly = true,
        };

        try
        {
            await _stateService.ReleaseExpoOrderAsync(releaseExpoOrder);
        }
        catch (AlreadyReleasedException ex)
        {
            _logger.LogWarning("Expo Order {Order} already released, skipping.", ex.ItemId);
        }
    }

    private async Task<int> ReleaseOrdersAsync()
    {
        List<IExpoOrder> orders = [];

        // Takes orders that are due, and also orders that no longer need releasing (not pending,
        // or already released), so that both kinds get dropped from the list below.
        using (_lockObject.EnterScope())
        {
            var now = _timeProvider.GetLocalNow();
            foreach (var o in _ordersToRelease)
            {
                if (o.Status != Status.Pending || o.IsReleased || o.ExpectedReleaseTime <= now)
                    orders.Add(o);
            }
        }

        // Status is checked again because it may have changed since the copy was taken. Release
        // calls are awaited outside the lock.
        foreach (var o in orders)
        {
            if (o.Status == Status.Pending && !o.IsReleased)
                await ReleaseOrderAsync(o);
        }

        using (_lockObject.EnterScope())
        {
            // When every tracked order was handled, the list is emptied and -1 tells the caller
            // there is no timed work left.
            if (orders.Count == _ordersToRelease.Count)
            {
                _ordersToRelease.Clear();

                return -1;
            }

            var released = DateTimeOffset.MaxValue;
            // Walks backwards so RemoveAt does not shift entries not yet visited. In the same loop
            // it finds the earliest expected release time among the orders that remain.
            for (var i = _ordersToRelease.Count - 1; i >= 0; i--)
            {
                var o = _ordersToRelease[i];
                if (orders.Contains(o))
                    _ordersToRelease.RemoveAt(i);
                else if (o.ExpectedReleaseTime < released)
                    released = o.ExpectedReleaseTime;
            }

            // Returns the milliseconds until that earliest time, floored at zero. With orders due
            // in 800 ms and 3000 ms the result is 800; an order that became due during the release
            // calls gives 0.
            return Math.Max((int)(released - _timeProvider.GetLocalNow()).TotalMilliseconds, 0);
        }
    }

    private readonly Lock _lockObject = new();
    private readonly ILogger _logger;
    private readonly List<IExpoOrder> _ordersToPrint;
    private readonly List<IExpoOrder> _ordersToRelease;
    private readonly IPrimaryStationDeviceTracker _primaryStationDeviceTracker;
    private readonly IExpoOrderPrinter _printer;
    private readonly IStateServiceInternal _stateService;
    private readonly int _station;
    private readonly ITimeProvider _timeProvider;
}
