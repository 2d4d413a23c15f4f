/*
 * Tracks the uncanceled, pending make items in one station's queue and counts how many are
 * waiting. The constructor gets the queue with GetMakeQueue(station, true), fills the tracked set
 * by filtering its current items, then subscribes to queue, cancel and status events. Dispose
 * removes those subscriptions. The handlers keep the set in step with ShouldConsiderItem and raise
 * Changed whenever an item is stored or removed.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Dorroza.State;

namespace Dorroza.Shell.Calculators;

internal class WaitingMakeItemsCalculator : IWaitingMakeItemsCalculator, IDisposable
{
    private readonly IState _state;
    private readonly int _station;
    private readonly IOrderStartableCalculator _orderStartableCalculator;
    private readonly IMakeQueue _queue;
    private readonly ConcurrentDictionary<Guid, IMakeItem> _items;

    public event Action? Changed;

    public WaitingMakeItemsCalculator(
        IState state,
        IOrderStartableCalculator orderStartableCalculator,
        int station)
    {
        _state = state;
        _orderStartableCalculator = orderStartableCalculator;
        _station = station;

        _queue = _state.GetMakeQueue(_station, true);

        // ToDictionary throws if the queue returns two items with the same id.
        _items = new ConcurrentDictionary<Guid, IMakeItem>(
            _queue.GetItems()
                .Where(ShouldConsiderItem)
                .ToDictionary(i => i.Id));

        _queue.QueueChanged += Queue_QueueChanged;
        _queue.ItemCanceled += Queue_ItemCanceled;
        _queue.ItemStatusChanged += Queue_ItemStatusChanged;
    }
    
    #region IDisposable Impl

    public void Dispose()
    {
        _queue.QueueChanged -= Queue_QueueChanged;
        _queue.ItemCanceled -= Queue_ItemCanceled;
        _queue.ItemStatusChanged -= Queue_ItemStatusChanged;
    }
    #endregion
    #region Event Handling

    private void Queue_QueueChanged(CollectionChangeType change, IMakeItem makeItem)
    {
        if (change == CollectionChangeType.ItemAdded && ShouldConsiderItem(makeItem))
        {
            // The indexer overwrites an existing entry rather than throwing, and it notifies even
            // if the id was already tracked.
            _items[makeItem.Id] = makeItem;
            Notify();
        }
        else if (change == CollectionChangeType.ItemRemoved &&
                 _items.TryRemove(makeItem.Id, out _))
        {
            Notify();
        }
    }

    private void Queue_ItemCanceled(IMakeItem makeItem)
    {
        if (_items.TryRemove(makeItem.Id, out _))
        {
            Notify();
        }
    }

    private void Queue_ItemStatusChanged(IMakeItem makeItem, Status status)
    {
        // Every status change re-checks the filter, so an item that leaves Pending is dropped and
        // one that returns to it is stored again.
        if (ShouldConsiderItem(makeItem))
        {
            _items[makeItem.Id] = makeItem;
            Notify();
        }
        else if (_items.TryRemove(makeItem.Id, out _))
        {
            Notify();
        }
    }

    public bool ShouldConsiderItem(IMakeItem makeItem)
    {
        return !makeItem.IsCanceled && makeItem.Status == Status.Pending;
    }

    public int Calculate()
    {
        var result = 0;
        foreach (var makeItem in _items.Values)
        {
            // Each item adds at most one. A released, pending, uncanceled item counts without
            // asking the calculator. Any other item counts only if its order is startable. For
            // example, one released item plus two unreleased items of a startable order give 3.
            if (makeItem.IsReleased &&
                !makeItem.IsCanceled &&
                makeItem.Status == Status.Pending)
            {
                result++;
            }
            else if (_orderStartableCalculator.IsStartable(makeItem.Order))
            {
                result++;
            }
        }
        return result;
    }

    private void Notify()
    {
        Changed?.Invoke();
    }
    #endregion
}
