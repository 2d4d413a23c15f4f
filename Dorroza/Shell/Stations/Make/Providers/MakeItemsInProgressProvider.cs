/*
 * Tracks which items in this station's make queue are in progress, keyed by Id, and keeps that set
 * current from the queue's change and status events. When the state reloads, it rebuilds the set
 * from the new queue and raises Updated. GetRecords builds a sorted list on demand and caches it
 * under a lock. Additions and reloads clear that cached list, while removals replace it with a
 * copy.
 */
using System.Collections.Concurrent;
using Dorroza.Shell.Stations.Make.Services;
using Dorroza.State;

namespace Dorroza.Shell.Stations.Make.Providers;

/// <summary>
/// Built from the current queues for a specific built station. Should be updated when current queues'
/// records change.
/// </summary>
internal class MakeItemsInProgressProvider : IMakeItemsInProgressProvider, IDisposable
{
    private readonly ILogger _logger;
    private readonly int _station;
    private readonly IState _state;
    private readonly object _cacheLock = new();
    private IMakeQueue? _queue;
    private ConcurrentDictionary<Guid, IMakeItem> _records = new();
    private List<IMakeItem>? _cache;

    public int Count => _records.Count;

    public event Action<IMakeItem>? Added;
    public event Action? Updated;
    public event Action<IMakeItem>? Recalled;
    public event Action<IMakeItem>? Removed;

    public MakeItemsInProgressProvider(
        IState state, ICurrentMakeStation currentMakeStation,
        ILogger<MakeItemsInProgressProvider> logger)
    {
        _station = currentMakeStation.Settings.Number;
        _state = state;
        _logger = logger;
        Initialize();

        _state.StateLoaded += OnStateLoaded;
    }

    private void Initialize()
    {
        // On a reload the old queue is still subscribed; detaching first stops its events from
        // reaching this provider, and stops handlers being attached twice when the queue is the
        // same.
        if (_queue is not null)
        {
            _queue.QueueChanged -= OnQueueChanged;
            _queue.ItemStatusChanged -= OnItemStatusChanged;
        }

        _queue = _state.GetMakeQueue(_station, createIfMissing: true);

        var inProgressItems = _queue
            .GetItems()
            .Where(ShouldConsider);

        lock (_cacheLock)
        {
            // The dictionary and the cache are replaced together under the lock, so GetRecords
            // cannot pair the new records with a list built from the old ones.
            _records = new ConcurrentDictionary<Guid, IMakeItem>(
                inProgressItems.ToDictionary(x => x.Id, x => x));
            _cache = null;
        }

        _queue.QueueChanged += OnQueueChanged;
        _queue.ItemStatusChanged += OnItemStatusChanged;
    }

    /// <summary>
    /// Returns the shared cached list itself, not a copy; callers get the same instance until the
    /// next add, removal or reload.
    /// </summary>
    public List<IMakeItem> GetRecords()
    {
        lock (_cacheLock)
        {
            if (_cache is not null)
            {
                return _cache;
            }

            // An empty set is cached as an empty list too, so repeat calls skip the build until
            // something is added.
            if (_records.Count == 0)
            {
                _cache = [];
                return _cache;
            }

            _logger.LogDebug(
                "Building cache for MakeItemsInProgressProvider with {Count} records", _records.Count);

            var list = new List<IMakeItem>(_records.Values);
            // Arguments are swapped to sort newest first, and a null StartedTime compares lower
            // than any value, so started at 9:00, 10:00 and null sorts as 10:00, 9:00, null.
            list.Sort((x, y) => Nullable.Compare(y.StartedTime, x.StartedTime));
            _cache = list;
            return list;
        }
    }

    public bool ShouldConsider(IMakeItem item)
        => item.Station == _station && item.Status == Status.InProgress;

    private void OnQueueChanged(CollectionChangeType changeType, IMakeItem record)
    {
        if (changeType == CollectionChangeType.ItemAdded)
        {
            if (ShouldConsider(record))
            {
                AddItem(record);
            }
        }
        else if (changeType == CollectionChangeType.ItemRemoved)
        {
            RemoveItem(record);
        }
    }

    /// <summary>
    /// The status argument is not read; only the item's current state decides whether it stays in
    /// the set.
    /// </summary>
    private void OnItemStatusChanged(IMakeItem record, Status status)
    {
        if (ShouldConsider(record))
        {
            if (record.IsRecalled)
            {
                RecallItem(record);
            }
            else
            {
                AddItem(record);
            }
        }
        else
        {
            RemoveItem(record);
        }
    }

    private void OnStateLoaded()
    {
        Initialize();
        // Listeners get this single event for a reload rather than per-item Added or Removed
        // calls.
        Updated?.Invoke();
    }

    private void AddItem(IMakeItem record)
    {
        // TryAdd fails for an Id already held, so a repeated add leaves the cache alone and raises
        // nothing.
        if (_records.TryAdd(record.Id, record))
        {
            InvalidateCache();
            Added?.Invoke(record);
        }
    }

    private void RecallItem(IMakeItem record)
    {
        // A recalled item already in the set raises no Recalled event.
        if (_records.TryAdd(record.Id, record))
        {
            InvalidateCache();
            Recalled?.Invoke(record);
        }
    }

    private void RemoveItem(IMakeItem record)
    {
        // Removal swaps in a copy of the cached list without the entry instead of clearing it,
        // since dropping an entry keeps the remaining order sorted.
        if (_records.TryRemove(record.Id, out var removed))
        {
            lock (_cacheLock)
            {
                if (_cache is not null)
                {
                    // A copy is used so a list already handed out by GetRecords does not change
                    // under its caller.
                    var copy = new List<IMakeItem>(_cache);
                    copy.Remove(removed);
                    _cache = copy;
                }
            }
            Removed?.Invoke(record);
        }
    }

    private void InvalidateCache()
    {
        lock (_cacheLock)
        {
            _cache = null;
        }
    }

    public void Dispose()
    {
        _state.StateLoaded -= OnStateLoaded;
        // The constructor runs Initialize, which sets the queue, so it is not null here.
        _queue!.QueueChanged -= OnQueueChanged;
        _queue.ItemStatusChanged -= OnItemStatusChanged;
    }
}
