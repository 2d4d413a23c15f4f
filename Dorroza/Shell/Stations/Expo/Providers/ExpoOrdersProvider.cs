/*
 * Holds the current station's unfinished expo orders, keyed by id, and serves a sorted, filtered
 * list of them. It loads the queue at construction and again whenever the state reports a load,
 * replacing the dictionary and moving its handlers to the newly fetched queue. After that, queue,
 * status and release events add, replace or remove entries and raise Added, Recalled or Removed.
 * Filter changes and state loads raise Updated. GetRecords builds the list lazily under _cacheLock
 * and reuses it until a change sets it to null; removals edit the cached list in place instead.
 */
using Dorroza.State;
using Dorroza.Shell.Services;
using Dorroza.Shell.Utilities;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using Dorroza.Settings.Site;

namespace Dorroza.Shell.Stations.Expo.Providers;

/// <summary>
/// Provides records for the expo display (queue), with support for
/// adding, updating, and removing records based on queue changes.
/// </summary>
/// <remarks>
/// Uses a ConcurrentDictionary for thread-safe storage and a simple cache for sorted/filtered output.
/// Cache is invalidated on changes to minimize allocations.
/// </remarks>
internal sealed class ExpoOrdersProvider : IExpoOrdersProvider
{
    /// <summary>
    /// Guards _cache and the replacement of _records; the dictionary itself is concurrent.
    /// </summary>
    private readonly object _cacheLock = new();
    
    private readonly int _station;
    private readonly IState _state;
    private readonly ISelectedFilterService _filterService;
    private readonly ILogger _logger;

    private IExpoQueue? _queue;
    /// <summary>
    /// Replaced as a whole by Initialize, not cleared.
    /// </summary>
    private ConcurrentDictionary<Guid, IExpoOrder> _records = new();
    /// <summary>
    /// Null means stale and is rebuilt on the next GetRecords; callers receive this very list,
    /// which Remove later edits in place.
    /// </summary>
    private List<IExpoOrder>? _cache;

    /// <summary>
    /// Counts every considered order, including those the current filters hide.
    /// </summary>
    public int Count => _records.Count; 

    public event Action<IExpoOrder>? Added;
    public event Action? Updated;
    public event Action<IExpoOrder>? Recalled;
    public event Action<IExpoOrder>? Removed;

    public ExpoOrdersProvider(ICurrentStation station,
                              ISelectedFilterService filterService,
                              IState state,
                              ILogger<ExpoOrdersProvider> logger)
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
    /// Gets the list of expo orders for the station, with thread-safe caching.
    /// </summary>
    public List<IExpoOrder> GetRecords()
    {
        lock (_cacheLock)
        {
            if (_cache is not null)
            {
                return _cache;
            }

            // An empty dictionary still caches an empty list, so repeated calls skip the sort.
            if (_records.IsEmpty)
            {
                _cache = [];
                return _cache;
            }

            _logger.LogDebug("Building cache for {Count} expo orders", _records.Count);

            // Sorting happens before filtering, so the filtered list keeps the sorted order.
            var sorted = ExpoOrdersSorter.Sort(_records.Values);
            var filtered = new List<IExpoOrder>();
            foreach (var order in sorted)
            {
                if (MatchesFilters(order))
                {
                    filtered.Add(order);
                }
            }

            _cache = filtered;
            return _cache;
        }
    }

    private void Initialize() 
    {
        // Detaches from the previous queue first, so a reload does not leave handlers on the old
        // queue or attach them twice.
        if (_queue is not null)
        {
            _queue.QueueChanged -= OnQueueChanged;
            _queue.OrderStatusChanged -= OnOrderStatusChanged;
            _queue.OrderReleased -= OnReleasedOrCalled;
        }

        _queue = _state.GetExpoQueue(_station, true);

        // Where is lazy, so the filter runs inside ToDictionary under the lock; ToDictionary
        // throws if two orders share an id.
        var orders = _queue.GetOrders().Where(ShouldConsider);
        
        lock (_cacheLock)
        {
            _records = new ConcurrentDictionary<Guid, IExpoOrder>(orders.ToDictionary(x => x.Id, x => x));
            _cache = null;
        }
        
        _queue.QueueChanged += OnQueueChanged;
        _queue.OrderStatusChanged += OnOrderStatusChanged;
        _queue.OrderReleased += OnReleasedOrCalled;
    }

    /// <summary>
    /// A state load rebuilds everything and is announced through Updated instead of per-order
    /// events.
    /// </summary>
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

    private void OnQueueChanged(CollectionChangeType change, IExpoOrder record)
    {
        if (change == CollectionChangeType.ItemAdded)
        {
            if (ShouldConsider(record))
            {
                AddOrUpdate(record, record.Id);
            }
        }
        else if (change == CollectionChangeType.ItemRemoved)
        {
            Remove(record.Id);
        }
    }

    private void OnOrderStatusChanged(IExpoOrder record, Status status)
    {
        if (status == Status.Finished)
        {
            Remove(record.Id);
        }
        else
        {
            if (ShouldConsider(record))
            {
                AddOrUpdate(record, record.Id);
            }
        }
    }

    private void OnReleasedOrCalled(IExpoOrder record)
    {
        if (ShouldConsider(record))
        {
            AddOrUpdate(record, record.Id);
        }
    }


    /// <summary>
    /// A new id clears the cache and raises an event. A known id replaces the stored order and
    /// raises an event only when CacheContains returns false, which also happens when the cache is
    /// null. Known ids that are already cached change silently.
    /// </summary>
    private void AddOrUpdate(IExpoOrder record, Guid id)
    {
        var shouldNotify = false;
        
        if (_records.TryAdd(id, record)) // New record
        {
            InvalidateCache();
            shouldNotify = true;
        }
        else // Existing record
        {
             _records[id] = record;
            
            // If not in cache, invalidate so it shows
            if (!CacheContains(record.Id))
            {
                InvalidateCache();
                shouldNotify = true;
            }
        }
        
        // Notify if there was a change
        if (shouldNotify)
        {
            // The record's IsRecalled flag picks Recalled over Added.
            if (record.IsRecalled)
            {
                Recalled?.Invoke(record);
            }
            else
            {
                Added?.Invoke(record);
            }
        }
    }

    /// <summary>
    /// Removed fires only when the id was present, and the cached list is edited rather than
    /// cleared, so the surviving orders keep their sorted order without a rebuild.
    /// </summary>
    private void Remove(Guid id)
    {
        IExpoOrder? record = null;

        if(_records.TryRemove(id, out record))
        {
            lock (_cacheLock)
            {
                _cache?.RemoveAll(x => x.Id == id);
            }
        }

        if(record is not null)
        {
            Removed?.Invoke(record);
        }
    }

    /// <summary>
    /// The checks run in order. InProgress only drops unreleased orders. Once StartsWith is set,
    /// its result decides alone and Destination is never checked. For example, with 'b' set, "Bob"
    /// matches ignoring case and a null name never matches.
    /// </summary>
    private bool MatchesFilters(IExpoOrder order)
    {
        if (_filterService.Status == StatusFilterType.InProgress &&
            !order.IsReleased)
        {
            return false;
        }

        if (_filterService.StartsWith.HasValue)
        {
            var c = _filterService.StartsWith.Value;

            return order.Name?.StartsWith(c.ToString(), StringComparison.OrdinalIgnoreCase) == true;
        }

        if (_filterService.Destination.HasValue)
        {
            return order.DestinationNumber == _filterService.Destination.Value;
        }

        return true;
    }

    /// <summary>
    /// The same station and not-finished rule the filters provider applies.
    /// </summary>
    public bool ShouldConsider(IExpoOrder item) => item.Station == _station 
                                                   && item.Status != Status.Finished;

    /// <summary>
    /// Linear scan under the lock; it returns false when the cache has not been built.
    /// </summary>
    private bool CacheContains(Guid id)
    {
        lock (_cacheLock)
        {
            if (_cache is null)
            {
                return false;
            }

            for (var i = 0; i < _cache.Count; i++)
            {
                if (_cache[i].Id == id)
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

    /// <summary>
    /// Detaches from the state, the filter service and the last queue fetched by Initialize.
    /// </summary>
    public void Dispose()
    {
        _state.StateLoaded -= OnStateLoaded;
        
        _filterService.Changed -= OnFiltersChanged;

        if (_queue is not null)
        {
            _queue.QueueChanged -= OnQueueChanged;
            _queue.OrderStatusChanged -= OnOrderStatusChanged;
            _queue.OrderReleased -= OnReleasedOrCalled;  
        }
    }
}
