/*
 * Issues release, ready and finish commands for orders in an expo queue by comparing each order's
 * automation times with the local clock. Initialize subscribes to queue changes and starts the
 * primary-device tracker, and Terminate undoes both. Each ProcessAsync pass acts only on the
 * primary device. It sends the commands whose times have passed and returns the milliseconds until
 * the earliest time still ahead, or -1 when none remains. When an order with automation data is
 * added, the host is woken so that its times are picked up without waiting.
 */
using Dorroza.State.Services.Monitoring.Queue;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State.Services.Monitoring.Automation;

/// <summary>
/// Drives automated releases, readies, and finishes for an expo station.
/// </summary>
internal class ExpoAutomation : IStationAutomation
{
    private readonly IAutomationHost _host;
    private readonly IPrimaryStationDeviceTracker _primaryStationDeviceTracker;
    private readonly IExpoQueue _queue;
    private readonly IStateService _stateService;
    private readonly ITimeProvider _timeProvider;

    public ExpoAutomation(
        IExpoQueue queue,
        IAutomationHost host,
        IStateService stateService,
        IPrimaryStationDeviceTracker primaryStationDeviceTracker,
        ITimeProvider timeProvider)
    {
        _host = host;
        _primaryStationDeviceTracker = primaryStationDeviceTracker;
        _queue = queue;
        _stateService = stateService;
        _timeProvider = timeProvider;
    }

    public void Initialize()
    {
        _queue.QueueChanged += Queue_Changed;
        _primaryStationDeviceTracker.Start();
    }

    public async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        // Devices other than the station's primary one send no commands and ask for no timed wake.
        if (!_primaryStationDeviceTracker.IsPrimaryStationDevice)
        {
            return -1;
        }

        DateTimeOffset? nextTime = null;

        // Orders without automation data and orders already finished are ignored; the queue is
        // read fresh on each pass.
        foreach (IExpoOrder expoOrder in _queue.GetOrders().Where((i) => i.Order.Automation != null && !i.IsFinished))
        {
            IOrder order = expoOrder.Order;
            IOrderAutomation automation = order.Automation!;

            if (automation.ReleaseTime.HasValue && !expoOrder.IsReleased)
            {
                DateTimeOffset releaseTime = automation.ReleaseTime.Value;

                if (releaseTime <= _timeProvider.GetLocalNow())
                {
                    // Due steps run in the order release, ready, finish within one pass, so an
                    // order whose three times have all passed receives all three commands in a
                    // single call.
                    await ReleaseOrderAsync(expoOrder);
                }
                else if (nextTime == null || releaseTime < nextTime.Value)
                {
                    nextTime = releaseTime;
                }
            }

            // Readiness is checked on the underlying order, while release and finish state come
            // from the expo entry.
            if (automation.ReadyTime.HasValue && !order.IsReady)
            {
                DateTimeOffset readyTime = automation.ReadyTime.Value;

                if (readyTime <= _timeProvider.GetLocalNow())
                {
                    await ReadyOrderAsync(order);
                }
                else if (nextTime == null || readyTime < nextTime.Value)
                {
                    nextTime = readyTime;
                }
            }

            // Finish is checked for every remaining order, whether or not it was released or
            // readied.
            if (automation.FinishTime <= _timeProvider.GetLocalNow())
            {
                await FinishOrderAsync(expoOrder);
            }
            else if (nextTime == null || automation.FinishTime < nextTime.Value)
            {
                nextTime = automation.FinishTime;
            }
        }

        // Rounding up keeps the wake from falling before the due time: a time 2499.2 ms ahead
        // gives 2500. The result can be zero or negative if the awaited commands took longer than
        // the gap.
        return nextTime == null ? -1 : (int)Math.Ceiling((nextTime.Value - _timeProvider.GetLocalNow()).TotalMilliseconds);
    }

    public void Terminate()
    {
        _queue.QueueChanged -= Queue_Changed;
        _primaryStationDeviceTracker.Stop();
    }

    private async Task FinishOrderAsync(IExpoOrder expoOrder)
    {
        var command = new ExpoOrder
        {
            Id = expoOrder.Id,
            Order = expoOrder.Order.Id,
            Station = _queue.Station,
        };

        // The finish command identifies the expo entry, its order and this queue's station.
        await _stateService.FinishExpoOrderAsync(command);
    }

    private async Task ReadyOrderAsync(IOrder order)
    {
        var command = new Order
        {
            Id = order.Id,
        };

        await _stateService.ReadyOrderAsync(command);
    }

    private async Task ReleaseOrderAsync(IExpoOrder expoOrder)
    {
        var command = new ReleaseExpoOrder
        {
            Id = expoOrder.Id,
            Order = expoOrder.Order.Id,
            Station = _queue.Station,
            Manual = true,
        };

        await _stateService.ReleaseExpoOrderAsync(command);
    }

    private void Queue_Changed(CollectionChangeType type, IExpoOrder order)
    {
        // Only additions with automation data wake the host; removals and updates wait for the
        // next scheduled pass.
        if (type == CollectionChangeType.ItemAdded && order.Order.Automation != null)
        {
            _host.RequestWake();
        }
    }
}
