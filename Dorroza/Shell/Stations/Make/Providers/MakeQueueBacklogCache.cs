/*
 * Keeps a live set of one station's make items that are pending and not canceled, keyed by item
 * id, and raises Changed whenever that set changes or an order it covers gets a new expected
 * finish time. The constructor fills the set from the station's queue, then subscribes to queue,
 * order-timing and state-reload events, and Dispose detaches them again. Queue events add or drop
 * single items, while a state reload rebinds to the station's new queue and rebuilds the whole
 * set. Readers ask for the earliest expected release time or for the cached items.
 */
using Dorroza.State;
using Dorroza.State.Changes;
using System.Collections.Concurrent;

namespace Dorroza.Shell.Stations.Make.Providers;

internal class MakeQueueBacklogCache : IMakeQueueBacklogCache, IDisposable
{

    private readonly IState _state;
    private readonly IOrderChangeNotifier _orderChangeNotifier;
    private readonly int _station;
    private IMakeQueue _queue;
    /// <summary>
    /// Keyed by item id, so repeated add or status events for the same item overwrite its entry
    /// instead of duplicating it.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, IMakeItem> _items;

    public MakeQueueBacklogCache
        (
            IState state,
            IOrderChangeNotifier orderChangeNotifier,
            int station
        )
    {
        _state = state;
        _orderChangeNotifier = orderChangeNotifier;
        _station = station;
        _queue = _state.GetMakeQueue(station, true);
        _items = new ConcurrentDictionary<Guid, IMakeItem>();

        foreach (var makeItem in _queue.GetItems())
        {
            if (ShouldConsiderItem(makeItem))
            {
                _items[makeItem.Id] = makeItem;
            }
        }

        _queue.QueueChanged += Queue_QueueChanged;
        _queue.ItemStatusChanged += Queue_ItemStatusChanged;
        _orderChangeNotifier.ExpectedFinishTimeChanged += OnExpectedFinishTimeChanged;
        _state.StateLoaded += OnStateLoaded;
    }

    public void Dispose()
    {
        // Detaches from whatever queue _queue holds now, which after a reload is the new queue,
        // not the one seen by the constructor.
        _queue.QueueChanged -= Queue_QueueChanged;
        _queue.ItemStatusChanged -= Queue_ItemStatusChanged;
        _orderChangeNotifier.ExpectedFinishTimeChanged -= OnExpectedFinishTimeChanged;
        _state.StateLoaded -= OnStateLoaded;
    }

    private void OnStateLoaded()
    {
        // A reload replaces the queues, so the cache moves to the station's new queue and refills
        // from its items.
        _queue.QueueChanged -= Queue_QueueChanged;
        _queue.ItemStatusChanged -= Queue_ItemStatusChanged;
        _queue = _state.GetMakeQueue(_station, true);
        _items.Clear();
        foreach (var makeItem in _queue.GetItems())
        {
            if (ShouldConsiderItem(makeItem))
            {
                _items[makeItem.Id] = makeItem;
            }
        }
        _queue.QueueChanged += Queue_QueueChanged;
        _queue.ItemStatusChanged += Queue_ItemStatusChanged;
        // A single notification covers the whole rebuild, since filling _items directly raises no
        // per-item notifications.
        Notify();
    }

    private void OnExpectedFinishTimeChanged(OrderTimeChange change)
    {
        // see if any of our items belong to the order that was changed
        if (_items.Values.Any(i => i.Order == change.Order.Id))
        {
            Notify();
        }
    }

    private void Queue_QueueChanged(CollectionChangeType change, IMakeItem makeItem)
    {
        // A newly added item that is canceled or not pending is ignored, and a removal notifies
        // only if the item was actually cached, so listeners hear only of real changes to the set.
        if (change == CollectionChangeType.ItemAdded && ShouldConsiderItem(makeItem))
        {
            _items[makeItem.Id] = makeItem;
            Notify();
        }
        else if (change == CollectionChangeType.ItemRemoved && _items.TryRemove(makeItem.Id, out _))
        {
            Notify();
        }
    }

    private void Queue_ItemStatusChanged(IMakeItem makeItem, Status status)
    {
        // An item that still qualifies is re-stored and notifies even when it was already cached.
        if (ShouldConsiderItem(makeItem))
        {
            _items[makeItem.Id] = makeItem;
            Notify();
        }
        // if item was counted and is no longer part of relevant items, removed from our items
        else if (_items.TryRemove(makeItem.Id, out _))
        {
            Notify();
        }
    }

    public bool ShouldConsiderItem(IMakeItem makeItem)
    {
        return !makeItem.IsCanceled && makeItem.Status == Status.Pending; 
    }

    public DateTimeOffset? GetNextExpectedReleaseTime()
    {
        if (_items.Any() == false)
            return null;

        var items = _items.Values;

        DateTimeOffset? next = null;
        foreach (var item in items)
        {
            var itemTime = item.ExpectedReleaseTime;
            // The first item always sets next because next starts null; with release times 10:05,
            // 10:02 and 10:07 the result is 10:02.
            if (next == null || itemTime < next.Value)
            {
                next = itemTime;
            }
        }

        return next;
    }

    public ICollection<IMakeItem> GetItems()
    {
        if (_items.IsEmpty)
        {
            return new List<IMakeItem>();
        }
        else
        {
            return _items.Values;
        }
    }

    public event Action? Changed;
    private void Notify()
    {
        // Handlers run synchronously on whichever thread raised the underlying queue, order or
        // state event.
        Changed?.Invoke();
    }

}
