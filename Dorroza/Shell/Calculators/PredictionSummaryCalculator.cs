/*
 * Keeps a live set of orders that are neither finished nor ready, and tallies them into a
 * PredictionSummaryResult when asked. The constructor fills the set from the state's current
 * orders, then subscribes to order-list and per-order change events. Each handler adds or removes
 * by id and raises Changed only when the set really changed, or, for finish-time changes, when the
 * order is tracked. Calculate walks the set at call time and caches nothing, so Changed listeners
 * must call it again to get fresh counts. Dispose detaches the same five handlers the constructor
 * attached.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Dorroza.State;
using Dorroza.State.Changes;

namespace Dorroza.Shell.Calculators;

internal class PredictionSummaryCalculator : IPredictionSummaryCalculator, IDisposable
{
    private readonly IState _state;
    private readonly IOrderStartableCalculator _orderStartableCalculator;
    private readonly Utilities.IPredictedFinishUtility _predictedFinishUtility;
    private readonly IOrderChangeNotifier _orderChangeNotifier;
    private readonly ConcurrentDictionary<Guid, IOrder> _orders;

    public event Action? Changed;

    public PredictionSummaryCalculator(
        IState state,
        IOrderStartableCalculator orderStartableCalculator,
        Utilities.IPredictedFinishUtility predictedFinishUtility,
        IOrderChangeNotifier orderChangeNotifier)
    {
        _state = state;
        _orderStartableCalculator = orderStartableCalculator;
        _predictedFinishUtility = predictedFinishUtility;
        _orderChangeNotifier = orderChangeNotifier;
        // ToDictionary throws on duplicate keys, so the ids returned by GetOrders must be unique.
        _orders = new ConcurrentDictionary<Guid, IOrder>(
            _state.GetOrders()
                .Where(ShouldConsiderOrder)
                .ToDictionary(i => i.Id));

        _orderChangeNotifier.ExpectedFinishTimeChanged += OnExpectedFinishTimeChanged;
        _orderChangeNotifier.Canceled += OnOrderCanceled;
        _orderChangeNotifier.Finished += OnOrderFinished;
        _orderChangeNotifier.Ready += OnOrderReady;
        _state.OrderListChanged += OnOrderListChanged;
    }

    public void Dispose()
    {
        _state.OrderListChanged -= OnOrderListChanged;
        _orderChangeNotifier.ExpectedFinishTimeChanged -= OnExpectedFinishTimeChanged;
        _orderChangeNotifier.Canceled -= OnOrderCanceled;
        _orderChangeNotifier.Finished -= OnOrderFinished;
        _orderChangeNotifier.Ready -= OnOrderReady;
    }

    private void OnOrderListChanged(CollectionChangeType change, IOrder order)
    {
        var notify = false;
        // Added orders that are already finished or ready are ignored. TryAdd returns false for an
        // id already present, so a repeated add does not notify twice. Removal is tried for any
        // order, whether it passed the filter or not.
        if (change == CollectionChangeType.ItemAdded && ShouldConsiderOrder(order))
        {
            notify = _orders.TryAdd(order.Id, order);
        }
        else if (change == CollectionChangeType.ItemRemoved)
        {
            notify = _orders.TryRemove(order.Id, out _);
        }
        if (notify)
        {
            Notify();
        }
    }

    private void OnOrderCanceled(OrderChange change)
    {
        // Cancel, finish and ready all drop the order. TryRemove is false once the order is gone,
        // so only the first of these events notifies.
        if (_orders.TryRemove(change.Order.Id, out _))
        {
            Notify();
        }
    }

    private void OnOrderFinished(OrderChange change)
    {
        if (_orders.TryRemove(change.Order.Id, out _))
        {
            Notify();
        }
    }

    private void OnOrderReady(OrderChange change)
    {
        if (_orders.TryRemove(change.Order.Id, out _))
        {
            Notify();
        }
    }

    private void OnExpectedFinishTimeChanged(OrderChange change)
    {
        // The set itself is unchanged; listeners are told only because the tracked order's
        // prediction may now differ.
        if (_orders.ContainsKey(change.Order.Id))
        {
            Notify();
        }
    }

    public bool ShouldConsiderOrder(IOrder order)
    {
        return !order.IsFinished && !order.IsReady;
    }

    public PredictionSummaryResult Calculate()
    {
        // The default struct has every count at zero, so an empty set yields all zeros.
        var result = default(PredictionSummaryResult);
        foreach (var order in _orders.Values)
        {
            var status = _predictedFinishUtility.GetStatus(order);
            // Orders that cannot start, or that have no predicted status, go only to
            // NotStartableCount and never to TotalCount. For example, orders that are Early, Late
            // and not startable give Total 2, Early 1, Late 1, NotStartable 1.
            if (!_orderStartableCalculator.IsStartable(order) || status == Utilities.PredictedFinishStatus.None)
            {
                result.NotStartableCount++;
            }
            else
            {
                result.TotalCount++;
                // Any status other than the three below still adds to TotalCount but to no bucket.
                switch (status)
                {
                    case Utilities.PredictedFinishStatus.Early:
                        result.EarlyCount++;
                        break;
                    case Utilities.PredictedFinishStatus.Late:
                        result.LateCount++;
                        break;
                    case Utilities.PredictedFinishStatus.Critical:
                        result.CriticalCount++;
                        break;
                }
            }
        }
        return result;
    }

    private void Notify()
    {
        // Handlers run synchronously on whichever thread raised the source event.
        Changed?.Invoke();
    }
}
