/*
 * Maintains a thread-safe set of orders that are not finished or ready and that
 * HasMakeItemsAndNotFinished accepts. The set is seeded from the state and kept in step with
 * order-list and order-lifecycle events until Dispose unsubscribes them. Changed is raised when
 * the set gains or loses an order, or when a tracked order's expected finish time moves. Orders
 * leave the set only through removal, cancel, finish or ready events; a tracked order is never
 * re-tested against ShouldConsiderOrder. PopulateOrders copies the set, optionally filters it, and
 * sorts it for display.
 */
using Dorroza.Shell.Extensions;
using Dorroza.State;
using Dorroza.State.Changes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.Shell.Stations.Overwatch.Providers;

internal sealed class OverwatchOrdersProvider : IOverwatchOrdersProvider
{
    private readonly IState _state;
    private readonly IOrderChangeNotifier _orderChangeNotifier;
    private readonly ConcurrentDictionary<Guid, IOrder> _orders;

    public event System.Action? Changed;

    public OverwatchOrdersProvider(IState state, IOrderChangeNotifier orderChangeNotifier)
    {
        _state = state;
        _orderChangeNotifier = orderChangeNotifier;
        // ToDictionary throws if two considered orders share an Id.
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

    /// <summary>
    /// An added order must pass the filter, and TryAdd ignores an id already present, so no
    /// duplicate notification is raised. A removal notifies only if the order was tracked.
    /// </summary>
    private void OnOrderListChanged(CollectionChangeType change, IOrder order)
    {
        var changed = false;
        if (change == CollectionChangeType.ItemAdded && ShouldConsiderOrder(order))
        {
            changed = _orders.TryAdd(order.Id, order);
        }
        else if (change == CollectionChangeType.ItemRemoved)
        {
            changed = _orders.TryRemove(order.Id, out _);
        }

        if (changed)
        {
            Notify();
        }
    }

    private void OnOrderCanceled(OrderChange change)
    {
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

    /// <summary>
    /// Mirrors ShouldConsiderOrder, which excludes ready orders.
    /// </summary>
    private void OnOrderReady(OrderChange change)
    {
        if (_orders.TryRemove(change.Order.Id, out _))
        {
            Notify();
        }
    }

    private void OnExpectedFinishTimeChanged(OrderChange change)
    {
        if (!_orders.ContainsKey(change.Order.Id))
            return;

        Notify();
    }

    public bool ShouldConsiderOrder(IOrder order)
    {
        return !order.IsFinished
            && !order.IsReady
            && order.HasMakeItemsAndNotFinished();
    }

    /// <summary>
    /// With showReady false, orders whose items all pass MakeItemFinished are dropped; an order
    /// with no items has none unfinished, so it is dropped too.
    /// </summary>
    public void PopulateOrders(bool showReady, List<IOrder> orders)
    {
        orders.Clear();

        foreach (var order in _orders.Values)
        {
            if (!showReady && !HasUnfinishedMakeItems(order))
                continue;

            orders.Add(order);
        }

        orders.Sort(CompareOrders);
    }

    private static bool HasUnfinishedMakeItems(IOrder order)
    {
        foreach (var item in order.Items)
        {
            if (!item.MakeItemFinished())
                return true;
        }

        return false;
    }

    /// <summary>
    /// Orders sort by ExpectedFinishTime, then by actual release time, or expected release time if
    /// unreleased, then by Rank. For example, two orders due at the same time, released at 10:05
    /// and 10:00, sort as the 10:00 one first.
    /// </summary>
    private static int CompareOrders(IOrder left, IOrder right)
    {
        var expectedFinishCompare = left.ExpectedFinishTime.CompareTo(right.ExpectedFinishTime);
        if (expectedFinishCompare != 0)
            return expectedFinishCompare;

        var leftReleasedTime = left.ReleasedTime ?? left.ExpectedReleaseTime;
        var rightReleasedTime = right.ReleasedTime ?? right.ExpectedReleaseTime;
        var releasedCompare = leftReleasedTime.CompareTo(rightReleasedTime);
        if (releasedCompare != 0)
            return releasedCompare;

        return left.Rank.CompareTo(right.Rank);
    }

    private void Notify()
    {
        Changed?.Invoke();
    }
}
