/*
 * Keeps a live, thread-safe set of one station's make-queue items that are neither canceled nor
 * finished, each paired with its order, plus a count of such items per order. The constructor
 * seeds both maps from the queue's current items and then subscribes to the queue and order-timing
 * events; Dispose removes those same handlers. Event handlers add, replace or remove entries and
 * raise Changed when what a consumer sees may differ. Consumers then call PopulateItems to get a
 * filtered, sorted copy. The per-order counts let expected-finish-time changes raise Changed only
 * for orders that still have tracked items.
 */
using Dorroza.Shell;
using Dorroza.Shell.Extensions;
using Dorroza.State;
using Dorroza.State.Changes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Dorroza.Shell.Stations.Overwatch.Providers;

internal class OverwatchItemsProvider : IOverwatchItemsProvider
{
    private readonly IState _state;
    private readonly IOrderChangeNotifier _orderChangeNotifier;
    private readonly int _station;
    private readonly IMakeQueue _queue;
    /// <summary>
    /// Keyed by make-item id; each value pairs the item with the order looked up when the entry was
    /// created or last replaced.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, OverwatchItem> _items;
    /// <summary>
    /// Holds a key only while that order has at least one tracked item, so
    /// OnExpectedFinishTimeChanged can test with ContainsKey alone.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, int> _orderItemCounts;

    public event System.Action? Changed;

    public OverwatchItemsProvider(IState state, IOrderChangeNotifier orderChangeNotifier, int station)
    {
        _state = state;
        _orderChangeNotifier = orderChangeNotifier;
        _station = station;
        _queue = _state.GetMakeQueue(_station, true);
        _items = new ConcurrentDictionary<Guid, OverwatchItem>();
        _orderItemCounts = new ConcurrentDictionary<Guid, int>();

        // Seeding uses the same filter as the live handlers, so the items and the counts start
        // consistent with each other.
        foreach (var item in _queue.GetItems())
        {
            if (!ShouldConsiderItem(item))
                continue;

            var overwatchItem = CreateItem(item);
            _items[item.Id] = overwatchItem;
            IncrementOrderCount(overwatchItem.Order.Id);
        }

        _queue.QueueChanged += Queue_QueueChanged;
        _queue.ItemCanceled += Queue_ItemCanceled;
        _queue.ItemFinished += Queue_ItemFinished;
        _queue.ItemReleased += Queue_ItemReleased;
        _queue.ItemStarted += Queue_ItemStarted;
        _queue.ItemStatusChanged += Queue_ItemStatusChanged;
        _orderChangeNotifier.ExpectedFinishTimeChanged += OnExpectedFinishTimeChanged;
    }

    public void Dispose()
    {
        _queue.QueueChanged -= Queue_QueueChanged;
        _queue.ItemCanceled -= Queue_ItemCanceled;
        _queue.ItemFinished -= Queue_ItemFinished;
        _queue.ItemReleased -= Queue_ItemReleased;
        _queue.ItemStarted -= Queue_ItemStarted;
        _queue.ItemStatusChanged -= Queue_ItemStatusChanged;
        _orderChangeNotifier.ExpectedFinishTimeChanged -= OnExpectedFinishTimeChanged;
    }

    /// <summary>
    /// Removals skip the filter because RemoveItem returns false for ids that were never tracked,
    /// so Changed fires only when something was actually dropped; other change types are ignored.
    /// </summary>
    private void Queue_QueueChanged(CollectionChangeType change, IMakeItem makeItem)
    {
        if (change == CollectionChangeType.ItemAdded)
        {
            if (!ShouldConsiderItem(makeItem))
                return;

            AddOrUpdateItem(makeItem);
            Notify();
            return;
        }

        if (change == CollectionChangeType.ItemRemoved)
        {
            if (RemoveItem(makeItem.Id))
            {
                Notify();
            }
        }
    }

    private void Queue_ItemCanceled(IMakeItem makeItem)
    {
        if (RemoveItem(makeItem.Id))
        {
            Notify();
        }
    }

    private void Queue_ItemFinished(IMakeItem makeItem)
    {
        if (RemoveItem(makeItem.Id))
        {
            Notify();
        }
    }

    /// <summary>
    /// Releasing does not change membership, only a flag that PopulateItems filters and sorts on,
    /// so tracked items just trigger a refresh.
    /// </summary>
    private void Queue_ItemReleased(IMakeItem makeItem)
    {
        if (_items.ContainsKey(makeItem.Id))
        {
            Notify();
        }
    }

    private void Queue_ItemStarted(IMakeItem makeItem)
    {
        if (_items.ContainsKey(makeItem.Id))
        {
            Notify();
        }
    }

    /// <summary>
    /// A status change can move an item into or out of the tracked set; Changed is raised even when
    /// the item was and stays untracked.
    /// </summary>
    private void Queue_ItemStatusChanged(IMakeItem makeItem, Dorroza.State.Status status)
    {
        if (ShouldConsiderItem(makeItem))
        {
            AddOrUpdateItem(makeItem);
        }
        else
        {
            RemoveItem(makeItem.Id);
        }

        Notify();
    }

    private void OnExpectedFinishTimeChanged(OrderTimeChange change)
    {
        if (!_orderItemCounts.ContainsKey(change.Order.Id))
            return;

        Notify();
    }

    public bool ShouldConsiderItem(IMakeItem makeItem)
    {
        return !makeItem.IsCanceled
            && makeItem.Status != Dorroza.State.Status.Finished;
    }

    /// <summary>
    /// Clears the caller's list and refills it, so one list can be reused. Backlog means Pending
    /// and not released, released means released but not started, and in progress means started.
    /// For example, with showReleased false, a released, unstarted item is skipped, but once
    /// started it depends only on showInProgress.
    /// </summary>
    public void PopulateItems(
        bool showBacklog,
        bool showReleased,
        bool showInProgress,
        List<OverwatchItem> items)
    {
        items.Clear();

        if (_items.IsEmpty)
            return;

        foreach (var item in _items.Values)
        {
            // Items failing IsNotFinished are skipped whatever the flags say.
            if (!item.Item.IsNotFinished())
                continue;

            if (!showBacklog
                && item.Item.Status == Dorroza.State.Status.Pending
                && !item.Item.IsReleased)
            {
                continue;
            }

            if (!showReleased
                && item.Item.IsReleased
                && !item.Item.IsStarted)
            {
                continue;
            }

            if (!showInProgress && item.Item.IsStarted)
            {
                continue;
            }

            items.Add(item);
        }

        if (items.Count == 0)
            return;

        items.Sort(OverwatchItemComparer.Instance);
    }

    private void Notify()
    {
        Changed?.Invoke();
    }

    private OverwatchItem CreateItem(IMakeItem makeItem)
    {
        var order = _state.GetOrder(makeItem.Order);
        return new OverwatchItem(makeItem, order);
    }

    /// <summary>
    /// Replacing an entry refreshes its order from GetOrder. If the item now belongs to a different
    /// order, one count moves from the old order to the new one; a same-order update leaves the
    /// counts as they are.
    /// </summary>
    private void AddOrUpdateItem(IMakeItem makeItem)
    {
        var newItem = CreateItem(makeItem);

        _items.AddOrUpdate(
            makeItem.Id,
            _ =>
            {
                IncrementOrderCount(newItem.Order.Id);
                return newItem;
            },
            (_, existingItem) =>
            {
                if (existingItem.Order.Id != newItem.Order.Id)
                {
                    DecrementOrderCount(existingItem.Order.Id);
                    IncrementOrderCount(newItem.Order.Id);
                }

                return newItem;
            });
    }

    /// <summary>
    /// The return value tells callers whether to raise Changed.
    /// </summary>
    private bool RemoveItem(Guid makeItemId)
    {
        if (!_items.TryRemove(makeItemId, out var removedItem))
            return false;

        DecrementOrderCount(removedItem.Order.Id);
        return true;
    }

    private void IncrementOrderCount(Guid orderId)
    {
        _orderItemCounts.AddOrUpdate(orderId, 1, (_, count) => count + 1);
    }

    /// <summary>
    /// Lock-free decrement. A count of 1 or less removes the key through the key-value TryRemove,
    /// which succeeds only if the value is unchanged. Otherwise a compare-and-swap writes count
    /// minus 1. A failed attempt means another thread changed the value, so the loop re-reads it. A
    /// missing key returns at once.
    /// </summary>
    private void DecrementOrderCount(Guid orderId)
    {
        while (true)
        {
            if (!_orderItemCounts.TryGetValue(orderId, out var count))
                return;

            if (count <= 1)
            {
                if (_orderItemCounts.TryRemove(new KeyValuePair<Guid, int>(orderId, count)))
                    return;

                continue;
            }

            if (_orderItemCounts.TryUpdate(orderId, count - 1, count))
                return;
        }
    }

    /// <summary>
    /// Started items come first, then released but unstarted items, then the rest. Ties go to the
    /// earlier StartedTime, with null sorting before any value. Next comes the earlier actual
    /// release time, or the expected one if unreleased, and finally the lower order Rank.
    /// </summary>
    private sealed class OverwatchItemComparer : IComparer<OverwatchItem>
    {
        public static readonly OverwatchItemComparer Instance = new OverwatchItemComparer();

        public int Compare(OverwatchItem? x, OverwatchItem? y)
        {
            if (ReferenceEquals(x, y))
                return 0;

            if (x is null)
                return -1;

            if (y is null)
                return 1;

            var leftItem = x.Item;
            var rightItem = y.Item;

            // Negating the flag and putting false first sorts started items ahead of unstarted
            // ones.
            var compare = CompareFalseFirst(!leftItem.IsStarted, !rightItem.IsStarted);
            if (compare != 0)
                return compare;

            compare = CompareFalseFirst(!leftItem.IsReleased, !rightItem.IsReleased);
            if (compare != 0)
                return compare;

            compare = Nullable.Compare(leftItem.StartedTime, rightItem.StartedTime);
            if (compare != 0)
                return compare;

            compare = Comparer<DateTimeOffset>.Default.Compare(
                leftItem.ReleasedTime ?? leftItem.ExpectedReleaseTime,
                rightItem.ReleasedTime ?? rightItem.ExpectedReleaseTime);
            if (compare != 0)
                return compare;

            return x.Order.Rank.CompareTo(y.Order.Rank);
        }

        private static int CompareFalseFirst(bool x, bool y)
        {
            if (x == y)
                return 0;

            return x ? 1 : -1;
        }
    }

    internal sealed record OverwatchItem(IMakeItem Item, IOrder Order);
}
