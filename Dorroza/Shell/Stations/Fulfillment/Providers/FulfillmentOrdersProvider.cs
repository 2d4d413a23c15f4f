/*
 * Tracks the current station's fulfillment orders that are neither fulfilled nor canceled, keyed
 * by id, and serves a sorted list of those matching the filters. That list is built on demand and
 * cached until something invalidates it. Queue events add, replace or remove records and raise
 * Added, Recalled or Removed. Filter changes drop the cache, while state loads rebuild everything
 * from the queue that state now returns; both raise Updated. _cacheLock guards the cached list and
 * the swap of the record dictionary.
 */
using System.Collections.Concurrent;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Expo.Providers;
using Dorroza.State;
using Microsoft.Extensions.Logging;
using Dorroza.Settings.Site;

namespace Dorroza.Shell.Stations.Fulfillment.Providers;

internal sealed class FulfillmentOrdersProvider : IFulfillmentOrdersProvider, IDisposable
{
    private readonly int _station;
    private readonly IState _state;
    private readonly ISelectedFilterService _filterService;
    private readonly object _cacheLock = new();
    private readonly ILogger _logger;
    private ConcurrentDictionary<Guid, IFulfillmentOrder> _records = [];
    private IFulfillmentQueue _queue;
    /// <summary>
    /// Null means GetRecords must rebuild the filtered list on its next call.
    /// </summary>
    private List<IFulfillmentOrder>? _cache;

    public int Count => _records.Count;
    public event Action<IFulfillmentOrder>? Added;
    public event Action? Updated;
    public event Action<IFulfillmentOrder>? Recalled;
    public event Action<IFulfillmentOrder>? Removed;

    public FulfillmentOrdersProvider(ICurrentStation station, ISelectedFilterService filterService, IState state, ILogger<FulfillmentOrdersProvider> logger)
    {
        _station = station.Settings.Number;
        _state = state;
        _filterService = filterService;
        _logger = logger;
        Initialize();

        _filterService.Changed += OnFiltersChanged;
        _state.StateLoaded += OnStateLoaded;
    }

    /// <summary>
    /// Returns the cached list itself when one exists. Otherwise it sorts all records with
    /// FulfillmentOrdersSorter and keeps those that pass MatchesFilters, in sorted order. With no
    /// records an empty list is cached, so later calls skip the sort.
    /// </summary>
    public List<IFulfillmentOrder> GetRecords()
    {
        lock (_cacheLock)
        {
            if (_cache != null)
                return _cache;

            if (_records.Count == 0)
            {
                _cache = [];
                return _cache;
            }

            _logger.LogDebug("Building cache for FulfillmentOrdersProvider with {Count} records", _records.Count);

            var filtered = new List<IFulfillmentOrder>();

            var values = _records.Values;

            var sorted = FulfillmentOrdersSorter.Sort(values);

            foreach (var order in sorted)
            {
                if (MatchesFilters(order))
                    filtered.Add(order);
            }

            _cache = filtered;

            return filtered;
        }
    }

    public bool ShouldConsider(IFulfillmentOrder record) =>
        record.Station == _station && !record.IsFulfilled && !record.IsCanceled;

    public void Dispose()
    {
        _state.StateLoaded -= OnStateLoaded;
        _filterService.Changed -= OnFiltersChanged;
        _queue.QueueChanged -= OnQueueChanged;
        _queue.OrderStatusChanged -= OnOrderStatusChanged;
    }

    private void Initialize()
    {
        // _queue is null on the constructor's call. Later calls detach from the previous queue, so
        // handlers are neither left on it nor attached twice when the same queue comes back.
        if (_queue is not null)
        {
            _queue.QueueChanged -= OnQueueChanged;
            _queue.OrderStatusChanged -= OnOrderStatusChanged;
        }

        _queue = _state.GetFulfillmentQueue(_station, createIfMissing: true);

        var items = _queue.GetOrders()
            .Where(ShouldConsider);

        lock (_cacheLock)
        {
            // ToDictionary throws if two considered orders share an id.
            _records = new ConcurrentDictionary<Guid, IFulfillmentOrder>(
                items.ToDictionary(x => x.Id, x => x)
            );

            _cache = null;
        }

        _queue.QueueChanged += OnQueueChanged;
        _queue.OrderStatusChanged += OnOrderStatusChanged;
    }

    private void OnStateLoaded()
    {
        Initialize();
        Updated?.Invoke();
    }

    private void OnFiltersChanged()
    {
        InvalidateCache();
        Updated?.Invoke();
    }

    private void OnQueueChanged(CollectionChangeType change, IFulfillmentOrder record)
    {
        if (change is CollectionChangeType.ItemAdded && ShouldConsider(record))
            AddOrUpdate(record, record.Id);
        else if (change is CollectionChangeType.ItemRemoved)
            Remove(record.Id);
    }

    private void OnOrderStatusChanged(IFulfillmentOrder record)
    {
        if (ShouldConsider(record))
            AddOrUpdate(record, record.Id);
        else
            Remove(record.Id);
    }

    /// <summary>
    /// A new id always invalidates the cache and raises an event. A known id replaces the stored
    /// record and counts as a change only when its id is missing from the cached list, which
    /// includes when no cache exists. A change raises Recalled when FulfilledCount is above zero
    /// and Added otherwise.
    /// </summary>
    private void AddOrUpdate(IFulfillmentOrder record, Guid id)
    {
        var changed = false;
        if (_records.TryAdd(id, record))
        {
            InvalidateCache();
            changed = true;
        }
        else
        {
            _records[id] = record;

            if (!CacheContains(record.Id))
            {
                InvalidateCache();
                changed = true;
            }
        }

        if (!changed)
            return;

        if (record.Order.FulfilledCount > 0)
            Recalled?.Invoke(record);
        else
            Added?.Invoke(record);
    }
    private void Remove(Guid id)
    {
        // The removed order is pruned from the existing cached list in place instead of
        // invalidating it, so no rebuild follows. Removed fires only if the id was tracked.
        if (_records.TryRemove(id, out var record))
        {
            lock (_cacheLock)
            {
                _cache?.RemoveAll(x => x.Id == id);
            }
        }

        if (record is not null)
            Removed?.Invoke(record);
    }

    /// <summary>
    /// Status is checked first. After that a starts-with letter decides the result alone, and the
    /// destination filter applies only when no letter is set. Example: letter 'a' keeps "Alex" and
    /// "anna", since the match ignores case, and excludes an order whose name is null.
    /// </summary>
    private bool MatchesFilters(IFulfillmentOrder order)
    {
        if (_filterService.Status == StatusFilterType.InProgress && !order.Order.IsReleased) return false;
        if (_filterService.StartsWith is { } letter)
            return order.Name?.StartsWith(letter.ToString(), StringComparison.OrdinalIgnoreCase) == true;
        if (_filterService.Destination is { } destination)
            return order.Order.DestinationNumber == destination;

        return true;
    }

    private bool CacheContains(Guid id)
    {
        lock (_cacheLock)
        {
            if (_cache is null)
            {
                return false;
            }

            for (var index = 0; index < _cache.Count; index++)
            {
                if (_cache[index].Id == id)
                {
                    return true;
                }
            }

            return false;
        }
    }

    private void InvalidateCache()
    {
        lock (_cacheLock)
        {
            _cache = null;
        }
    }
}
