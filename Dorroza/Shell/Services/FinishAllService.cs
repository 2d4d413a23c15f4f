using ExpoOrder = Dorroza.State.Services.ExpoOrder;
using FulfillmentOrder = Dorroza.State.Services.FulfillmentOrder;
using Dorroza.Settings;
using Dorroza.State;
using Dorroza.Components.Device;
using Dorroza.State.Services;
using Microsoft.Extensions.Logging;

namespace Dorroza.Shell.Services;

internal class FinishAllService: IFinishAllService
{
    private readonly ISettingsService _settingsService;
    private readonly IStateService _stateService;
    private readonly IState _state;
    private readonly IWaitService _waitService;
    private readonly ILogger<FinishAllService> _logger;
    private int _delay;

    public FinishAllService(ISettingsService settingsService, IStateService stateService, IState state, IWaitService waitService, ILogger<FinishAllService> logger)
    {
        _settingsService = settingsService;
        _stateService = stateService;
        _state = state;
        _waitService = waitService;
        _logger = logger;
    }

    /// <inheritdoc/>
    public bool DelayDisabled { get; set; }

    /// <inheritdoc/>
    public bool Running { get; internal set; }

    /// <inheritdoc/>
    public async Task FinishAllAsync()
    {
        _logger.LogInformation("Starting Finish All process.");
        // The wait indicator stays up until the method returns, since the handle is disposed at
        // the end of the scope.
        using var _ = await _waitService.StartWaitAsync(Resources.FinishingAllOrders);

        if (!DelayDisabled)
        {
            // One second of pause before work starts, unless delays are disabled.
            await Task.Delay(1000);
        }
        var stations = _settingsService.GetStations();
        // Running is set only on normal completion paths; an exception leaves it true.
        Running = true;

        if (DelayDisabled)
        {
            _delay = 0;
        }
        else
        {
            _delay = 300;
        }

        // Orders run earliest expected finish first. The query is lazy, so counting it and looping
        // over it each evaluate it again.
        var orders = _state.GetOrders().Where(i => !i.IsFinished).OrderBy(i => i.ExpectedFinishTime);
        _logger.LogInformation("Found {OrderCount} orders to finish.", orders.Count());

        foreach (var order in orders)
        {
            // All make queues for an order are finished before any expo queue, so expo sees the
            // items already done.
            foreach (var station in stations)
            {
                await ProcessMakeQueue(station.Number, order.Id);
            }
            foreach (var station in stations)
            {
                await ProcessExpoQueue(station.Number, order.Id);
            }
            if (!DelayDisabled)
            {
                // Between orders there is a 300 ms pause; expo items also wait this long each, or
                // zero when delays are disabled.
                await Task.Delay(_delay);
            }
        }

        // Fulfilment runs once after every order has gone through make and expo.
        foreach (var station in stations)
        {
            await ProcessFulfillmentQueue(station.Number);
        }

        _logger.LogInformation("Finish All process completed.");
        Running = false;
    }

    /// <summary>
    ///     Finishes all items in the make queue for the specified station and order.
    /// </summary>
    /// <param name="station">
    ///     The station number.
    /// </param>
    /// <param name="order">
    ///     The order ID.
    /// </param>
    /// <returns>
    ///     A task representing the asynchronous operation.
    /// </returns>
    private async Task ProcessMakeQueue(int station, Guid order)
    {
        // Stations without a make queue are skipped.
        var queue = _state.GetMakeQueue(station, false);

        if (queue is not null)
        {
            _logger.LogDebug("Processing Make Queue for Station {Station} and Order {Order}.", station, order);
            // Lazy filter over the live queue; items finished while iterating are re-checked when
            // reached.
            var items = queue.GetItems().Where(i => i.Order == order && i.Status != Status.Finished);
            foreach (var item in items)
            {
                await ProcessItem(item);
            }
        }
    }

    /// <summary>
    ///     Finishes all orders in the expo queue for the specified station and order.
    /// </summary>
    /// <param name="station">
    ///     The station number.
    /// </param>
    /// <param name="order">
    ///     The order ID.
    /// </param>
    /// <returns>
    ///     A task representing the asynchronous operation.
    /// </returns>
    private async Task ProcessExpoQueue(int station, Guid order)
    {
        var queue = _state.GetExpoQueue(station, false);

        if (queue is not null)
        {
            _logger.LogDebug("Processing Expo Queue for Station {Station} and Order {Order}.", station, order);
            var items = queue.GetOrders().Where(i => i.Order.Id == order && i.Status != Status.Finished);
            foreach (var item in items)
            {
                await ProcessOrder(item);
                await Task.Delay(_delay);
            }
        }
    }

    /// <summary>
    ///     Finishes all orders in the fulfillment queue for the specified station.
    /// </summary>
    /// <param name="station">
    ///     The station number.
    /// </param>
    /// <returns>
    ///     A task representing the asynchronous operation.
    /// </returns>
    private async Task ProcessFulfillmentQueue(int station)
    {
        var queue = _state.GetFulfillmentQueue(station, false);

        if (queue is not null)
        {
            _logger.LogDebug("Processing Fulfillment Queue for Station {Station}.", station);
            var orders = queue.GetOrders().Where(i => !i.IsFulfilled);
            _logger.LogInformation("Found {FulfillmentOrderCount} fulfillment orders to process at Station {Station}.", orders.Count(), station);
            foreach (var order in orders)
            {
                await ProcessOrder(order, station);
            }
        }
    }

    /// <summary>
    ///     Processes a <see cref="IMakeItem"/> item in the manual finish process.
    /// </summary>
    /// <param name="item">
    ///     The make item.
    /// </param>
    /// <returns>
    ///     A task representing the asynchronous operation.
    /// </returns>
    private async Task ProcessItem(IMakeItem item)
    {
        // Steps run in order release, start, finish; each step checks state again so an item
        // already past a step skips it.
        if (item.Status == Status.Pending)
        {
            await ReleaseItem(item);
        }
        if (!item.IsStarted)
        {
            await StartItem(item);
        }
        if (!item.IsFinished)
        {
            await FinishItem(item);
        }
    }

    /// <summary>
    ///     Processes a <see cref="IExpoOrder"/> in the manual finish process.
    /// </summary>
    /// <param name="order">
    ///     The expo order.
    /// </param>
    /// <returns>
    ///     A task representing the asynchronous operation.
    /// </returns>
    private async Task ProcessOrder(IExpoOrder order)
    {
        // Only pending orders not yet released are released before finishing.
        if (order.Status == Status.Pending && !order.IsReleased)
        {
            await ReleaseOrder(order);
        }
        if (!order.IsFinished)
        {
            await FinishOrder(order);
        }
    }

    /// <summary>
    ///     Processes a <see cref="IFulfillmentOrder"/> in the manual finish process.
    /// </summary>
    /// <param name="order">
    ///     The fulfillment order.
    /// </param>
    /// <param name="station">
    ///     The station number.
    /// </param>
    /// <returns>
    ///     A task representing the asynchronous operation.
    /// </returns>
    private async Task ProcessOrder(IFulfillmentOrder order, int station)
    {
        if (!order.IsFulfilled)
        {
            _logger.LogDebug("Fulfilling Fulfillment Order {Order} at Station {Station}.", order.Id, station);
            var fulfillOrder = new FulfillmentOrder()
            {
                Id = order.Id,
                Order = order.Order.Id,
                Station = station,
            };
            await _stateService.FulfillFulfillmentOrderAsync(fulfillOrder);
            // Waits up to 5000 ms for the state to reflect fulfilment before moving to the next
            // order.
            await _state.WaitForConditionAsync(() => order.IsFulfilled, 5000);
        }
    }

    /// <summary>
    ///     Releases a <see cref="IMakeItem"/>.
    /// </summary>
    /// <param name="item">The item to release</param>
    /// <returns>
    ///     A <see cref="Task"/> for the operation.
    /// </returns>
    private async Task ReleaseItem(IMakeItem item)
    {
        if (item.IsReleased)
        {
            return;
        }
        _logger.LogDebug("Releasing Make Item {Item} at Station {Station}.", item.Id, item.Station);
        var release = new ReleaseMakeItem()
        {
            Item = item.Id,
            Station = item.Station,
            Manual = true,
        };

        // A state exception during release is swallowed so the loop goes on to start and finish
        // the item.
        try
        {
            await _stateService.ReleaseMakeItemAsync(release);
            // Free up the queue.
            await _state.WaitForConditionAsync(() => item.IsReleased, 5000);
        }
        catch (StateException)
        {
            // Ignore state exceptions.
        }
    }

    /// <summary>
    ///     Starts a <see cref="IMakeItem"/>.
    /// </summary>
    /// <param name="item">The item to start</param>
    /// <returns>
    ///     A <see cref="Task"/> for the operation.
    /// </returns>
    private async Task StartItem(IMakeItem item)
    {
        if (item.IsStarted)
        {
            return;
        }
        _logger.LogDebug("Starting Make Item {Item} at Station {Station}.", item.Id, item.Station);
        var start = new StartMakeItem()
        {
            Item = item.Id,
            Station = item.Station,
        };
        await _stateService.StartMakeItemAsync(start);
        // Free up the queue.
        await _state.WaitForConditionAsync(() => item.IsStarted, 5000);
    }

    /// <summary>
    ///     Finishes a <see cref="IMakeItem"/>.
    /// </summary>
    /// <param name="item">The item to finish</param>
    /// <returns>
    ///     A <see cref="Task"/> for the operation.
    /// </returns>
    private async Task FinishItem(IMakeItem item)
    {
        if (item.IsFinished)
        {
            return;
        }
        _logger.LogDebug("Finishing Make Item {Item} at Station {Station}.", item.Id, item.Station);
        var finish = new FinishMakeItem()
        {
            Item = item.Id,
            Station = item.Station,
        };
        // Unlike the other steps, finishing does not wait for the state to confirm.
        await _stateService.FinishMakeItemAsync(finish);
    }

    /// <summary>
    ///     Releases a <see cref="IExpoOrder"/>.
    /// </summary>
    /// <param name="expoOrder">The expo order to release</param>
    /// <returns>
    ///     A <see cref="Task"/> for the operation.
    /// </returns>
    private async Task ReleaseOrder(IExpoOrder expoOrder)
    {
        if (expoOrder.IsReleased)
        {
            return;
        }
        _logger.LogDebug("Releasing Expo Order {Order} at Station {Station}.", expoOrder.Id, expoOrder.Station);
        var release = new ReleaseExpoOrder()
        {
            Id = expoOrder.Id,
            Manual = true,
            Order = expoOrder.Order.Id,
            Station = expoOrder.Station
        };
        await _stateService.ReleaseExpoOrderAsync(release);
        // Free up the queue.
        await _state.WaitForConditionAsync(() => expoOrder.IsReleased, 5000);
    }

    /// <summary>
    ///     Finishes a <see cref="IExpoOrder"/>.
    /// </summary>
    /// <param name="expoOrder">
    ///     The expo order to finish.
    /// </param>
    /// <returns>
    ///     A <see cref="Task"/> for the operation.
    /// </returns>
    private async Task FinishOrder(IExpoOrder expoOrder)
    {
        if (expoOrder.IsFinished)
        {
            return;
        }
        _logger.LogDebug("Finishing Expo Order {Order} at Station {Station}.", expoOrder.Id, expoOrder.Station);
        var finish = new ExpoOrder()
        {
            Id = expoOrder.Id,
            Order = expoOrder.Order.Id,
            Station = expoOrder.Station,
        };
        // Waits up to 5000 ms for the state to show the order finished.
        await _stateService.FinishExpoOrderAsync(finish);
        // Free up the queue.
        await _state.WaitForConditionAsync(() => expoOrder.IsFinished, 5000);
    }
}
