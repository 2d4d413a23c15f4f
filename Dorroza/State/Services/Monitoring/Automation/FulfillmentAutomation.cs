/*
 * Fulfils finished orders in a fulfillment queue once each order's scheduled fulfil time has
 * passed, acting only on the station's primary device. Initialize and Terminate subscribe to queue
 * changes and start or stop the tracker. ProcessAsync sends the due fulfil commands and returns
 * the milliseconds until the earliest future fulfil time, or -1 when none remains.
 */
using Dorroza.State.Services.Monitoring.Queue;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State.Services.Monitoring.Automation;

/// <summary>
/// Drives automated fulfillments for a fulfillment station based on each order's scheduled
/// <see cref="IOrderAutomation.FulfillTime"/>.
/// </summary>
internal class FulfillmentAutomation : IStationAutomation
{
    private readonly IAutomationHost _host;
    private readonly IPrimaryStationDeviceTracker _primaryStationDeviceTracker;
    private readonly IFulfillmentQueue _queue;
    private readonly IStateService _stateService;
    private readonly ITimeProvider _timeProvider;

    public FulfillmentAutomation(
        IFulfillmentQueue queue,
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
        if (!_primaryStationDeviceTracker.IsPrimaryStationDevice)
        {
            return -1;
        }

        DateTimeOffset? nextTime = null;

        // Candidates need a fulfil time, must not be fulfilled yet, and their order must be
        // finished. An unfinished order whose fulfil time has passed is skipped and adds nothing
        // to the returned wait until it finishes.
        foreach (IFulfillmentOrder fulfillmentOrder in _queue.GetOrders().Where((i) => i.Order.Automation?.FulfillTime.HasValue == true && !i.IsFulfilled && i.Order.IsFinished))
        {
            // The null-forgiving operators are backed by the FulfillTime.HasValue test in the
            // filter.
            DateTimeOffset fulfillTime = fulfillmentOrder.Order.Automation!.FulfillTime!.Value;

            if (fulfillTime <= _timeProvider.GetLocalNow())
            {
                await FulfillAsync(fulfillmentOrder);
            }
            else if (nextTime == null || fulfillTime < nextTime.Value)
            {
                nextTime = fulfillTime;
            }
        }

        // Rounded up: a fulfil time 1000.4 ms ahead gives 1001. This can be zero or negative if
        // the awaited commands took longer than the gap.
        return nextTime == null ? -1 : (int)Math.Ceiling((nextTime.Value - _timeProvider.GetLocalNow()).TotalMilliseconds);
    }

    public void Terminate()
    {
        _queue.QueueChanged -= Queue_Changed;
        _primaryStationDeviceTracker.Stop();
    }

    private async Task FulfillAsync(IFulfillmentOrder fulfillmentOrder)
    {
        var command = new FulfillmentOrder
        {
            Id = fulfillmentOrder.Id,
            Order = fulfillmentOrder.Order.Id,
            Station = _queue.Station,
        };

        await _stateService.FulfillFulfillmentOrderAsync(command);
    }

    private void Queue_Changed(CollectionChangeType type, IFulfillmentOrder order)
    {
        // The wake condition checks for a fulfil time, as the filter does, but not whether the
        // order is finished.
        if (type == CollectionChangeType.ItemAdded && order.Order.Automation?.FulfillTime.HasValue == true)
        {
            _host.RequestWake();
        }
    }
}
