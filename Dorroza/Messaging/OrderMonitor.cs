/*
 * Relays order and advance-order lifecycle events to every registered messaging target. Initialize
 * subscribes handlers to both change notifiers and Terminate removes the same handlers, so the two
 * should be called in pairs; calling Initialize twice subscribes each handler twice. Order events
 * are relayed only for changes made on the host device, and some only for the first finish or
 * fulfillment, uncanceled orders or orders not flagged as advance orders. Advance-order events
 * pass without a filter. Handlers start the target calls without awaiting them.
 */
namespace Dorroza.Messaging;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorroza.Application;
using Dorroza.Logging;
using Dorroza.Ordering.AdvanceOrders;
using Dorroza.Ordering.AdvanceOrders.Changes;
using Dorroza.State.Changes;
using Microsoft.Extensions.Logging;

internal class OrderMonitor : IOrderMonitor {
    private readonly IAdvanceOrderChangeNotifier _advanceOrderChangeModifier;
    private readonly IDeviceHostConfigProperties _hostDevice;
    private readonly ILogger _logger;
    /// <summary>
    /// Copied to an array once, so every event walks the same fixed set of targets in the order the
    /// container yields them.
    /// </summary>
    private readonly IMessagingTarget[] _messagingTargets;
    private readonly IOrderChangeNotifier _orderChangeNotifier;

    public OrderMonitor(IOrderChangeNotifier orderChangeNotifier, IAdvanceOrderChangeNotifier advanceOrderChangeNotifier,
            IEnumerable<IMessagingTarget> messagingTargets, IDeviceHostConfigProperties hostDevice, ILogger<OrderMonitor> logger) {
        _advanceOrderChangeModifier = advanceOrderChangeNotifier;
        _hostDevice = hostDevice;
        _logger = logger;
        _messagingTargets = messagingTargets.ToArray();
        _orderChangeNotifier = orderChangeNotifier;
    }

    public void Initialize() {
        _logger.LogDebug("Initializing messaging order monitoring.");
        _advanceOrderChangeModifier.Canceled += AdvanceOrderChangeModifier_Canceled;
        _advanceOrderChangeModifier.Queued += AdvanceOrderChangeModifier_Queued;
        _advanceOrderChangeModifier.Received += AdvanceOrderChangeModifier_Received;
        _orderChangeNotifier.Canceled += OrderChangeNotifier_Canceled;
        _orderChangeNotifier.ExpectedFinishTimeChanged += OrderChangeNotifier_ExpectedFinishTimeChanged;
        _orderChangeNotifier.Finished += OrderChangeNotifier_Finished;
        _orderChangeNotifier.Fulfilled += OrderChangeNotifier_Fulfilled;
        _orderChangeNotifier.Ready += OrderChangeNotifier_Ready;
        _orderChangeNotifier.Received += OrderChangeNotifier_Received;
        _orderChangeNotifier.Started += OrderChangeNotifier_Started;
        _orderChangeNotifier.Updated += OrderChangeNotifier_Updated;
    }

    public void Terminate() {
        _advanceOrderChangeModifier.Canceled -= AdvanceOrderChangeModifier_Canceled;
        _advanceOrderChangeModifier.Queued -= AdvanceOrderChangeModifier_Queued;
        _advanceOrderChangeModifier.Received -= AdvanceOrderChangeModifier_Received;
        _orderChangeNotifier.Canceled -= OrderChangeNotifier_Canceled;
        _orderChangeNotifier.ExpectedFinishTimeChanged -= OrderChangeNotifier_ExpectedFinishTimeChanged;
        _orderChangeNotifier.Finished -= OrderChangeNotifier_Finished;
        _orderChangeNotifier.Fulfilled -= OrderChangeNotifier_Fulfilled;
        _orderChangeNotifier.Ready -= OrderChangeNotifier_Ready;
        _orderChangeNotifier.Received -= OrderChangeNotifier_Received;
        _orderChangeNotifier.Started -= OrderChangeNotifier_Started;
        _orderChangeNotifier.Updated -= OrderChangeNotifier_Updated;
    }

    private void AdvanceOrderChangeModifier_Canceled(AdvanceOrder advanceOrder) {
        _logger.LogTrace("Order monitoring processing cancel of Advance Order {Order}.", advanceOrder.Id);
        // The returned task is discarded: the handler returns once the first target call yields,
        // and the remaining targets run on continuations.
        InvokeTargetsAsync(i => i.OnAdvanceOrderCanceledAsync(advanceOrder));
    }

    private void AdvanceOrderChangeModifier_Queued(AdvanceOrder advanceOrder) {
        _logger.LogTrace("Order monitoring processing queue of Advance Order {Order}.", advanceOrder.Id);
        InvokeTargetsAsync(i => i.OnAdvanceOrderQueuedAsync(advanceOrder));
    }

    private void AdvanceOrderChangeModifier_Received(AdvanceOrder advanceOrder) {
        _logger.LogTrace("Order monitoring processing receive of Advance Order {Order}.", advanceOrder.Id);
        InvokeTargetsAsync(i => i.OnAdvanceOrderReceivedAsync(advanceOrder));
    }

    /// <summary>
    /// Awaits the targets one after another, so a slow target delays the ones after it for the same
    /// event. An exception from one target is logged and reported, and the loop moves on to the
    /// next target. Because every exception is caught here, the discarded tasks never fault.
    /// </summary>
    private async Task InvokeTargetsAsync(Func<IMessagingTarget, Task> value) {
        foreach (var target in _messagingTargets) {
            try {
                await value(target);
            } catch (Exception ex) {
                _logger.LogAndReportError(ex, "Unexpected error invoking messaging target.");
            }
        }
    }

    private void OrderChangeNotifier_Canceled(OrderChange change) {
        _logger.LogTrace("Order monitoring processing cancel of Order {Order}.", change.Order.Id);
        // Changes recorded with any other device number are ignored.
        if (change.Device == _hostDevice.Number) {
            InvokeTargetsAsync(i => i.OnOrderCanceledAsync(change.Order, change.Time));
        }
    }

    private void OrderChangeNotifier_ExpectedFinishTimeChanged(OrderTimeChange change) {
        _logger.LogTrace("Order monitoring processing expected finish time change for Order {Order}.", change.Order.Id);
        // A FinishCount of 0 limits time updates to orders that have not finished; once an order
        // has finished, new estimates are not relayed.
        if (change.Device == _hostDevice.Number && change.Order.FinishCount == 0) {
            InvokeTargetsAsync(i => i.OnOrderExpectedFinishTimeChangedAsync(change.Order, change.OldTime, change.Time));
        }
    }

    private void OrderChangeNotifier_Finished(OrderChange change) {
        _logger.LogTrace("Order monitoring processing finish of Order {Order}.", change.Order.Id);
        // Relays only when the count is exactly 1, so a later finish event that sees a count of 2
        // or more is skipped, as is any event for a canceled order.
        if (change.Device == _hostDevice.Number && !change.Order.IsCanceled && change.Order.FinishCount == 1) {
            InvokeTargetsAsync(i => i.OnOrderFinishedAsync(change.Order, change.Time));
        }
    }

    private void OrderChangeNotifier_Fulfilled(OrderChange change) {
        _logger.LogTrace("Order monitoring processing fulfillment of Order {Order}.", change.Order.Id);
        // Same rule as for a finish: an uncanceled order whose fulfilled count is exactly 1.
        if (change.Device == _hostDevice.Number && !change.Order.IsCanceled && change.Order.FulfilledCount == 1) {
            InvokeTargetsAsync(i => i.OnOrderFulfilledAsync(change.Order, change.Time));
        }
    }

    private void OrderChangeNotifier_Ready(OrderChange change) {
        _logger.LogTrace("Order monitoring processing ready of Order {Order}.", change.Order.Id);
        // Ready, Started and Updated are relayed for every change on this device, with no count or
        // cancel check.
        if (change.Device == _hostDevice.Number) {
            InvokeTargetsAsync(i => i.OnOrderReadyAsync(change.Order, change.Time));
        }
    }

    private void OrderChangeNotifier_Received(OrderChange change) {
        _logger.LogTrace("Order monitoring processing receive of Order {Order}.", change.Order.Id);
        // Orders flagged WasAdvanceOrder are skipped here; advance orders have their own receive
        // event, which AdvanceOrderChangeModifier_Received relays.
        if (change.Device == _hostDevice.Number && !change.Order.WasAdvanceOrder) {
            InvokeTargetsAsync(i => i.OnOrderReceivedAsync(change.Order, change.Time));
        }
    }

    private void OrderChangeNotifier_Started(OrderChange change) {
        _logger.LogTrace("Order monitoring processing start of Order {Order}.", change.Order.Id);
        if (change.Device == _hostDevice.Number) {
            InvokeTargetsAsync(i => i.OnOrderStartedAsync(change.Order, change.Time));
        }
    }

    private void OrderChangeNotifier_Updated(OrderChange change) {
        _logger.LogTrace("Order monitoring processing update of Order {Order}.", change.Order.Id);
        if (change.Device == _hostDevice.Number) {
            InvokeTargetsAsync(i => i.OnOrderUpdatedAsync(change.Order, change.Time));
        }
    }
}
