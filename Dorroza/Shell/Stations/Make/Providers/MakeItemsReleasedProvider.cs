using System.Collections.Concurrent;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Make.Services;
using Dorroza.State;

namespace Dorroza.Shell.Stations.Make.Providers;

/// <summary>
/// Built from the current queues for a specific built station. Should be updated when current queues'
/// records change.
/// </summary>
internal class MakeItemsReleasedProvider : IMakeItemsReleasedProvider, IDisposable
{
    /// <summary>
    /// Seconds after the list last emptied during which a new item plays no sound.
    /// </summary>
    private const int NotificationDelay = 2;
    private readonly object _cacheLock = new();
    private readonly ILogger _logger;
    private readonly int _station;
    private readonly ISoundService _soundService;
    private readonly IState _state;
    private readonly ITimeProvider _timeProvider;
    private IMakeQueue? _queue;
    private ConcurrentDictionary<Guid, IMakeItem> _records = [];
    private List<IMakeItem>? _cache;
    /// <summary>
    /// MinValue means the list has never emptied, so the first item always passes the delay check.
    /// </summary>
    private DateTimeOffset _lastEmpty = DateTimeOffset.MinValue;

    public int Count => _records.Count;

    public event Action<IMakeItem>? Added;
    public event Action<IMakeItem>? Removed;
    public event Action? Updated;

    public MakeItemsReleasedProvider(
        IState state,
        ISoundService soundService,
        ICurrentMakeStation currentMakeStation,
        ITimeProvider timeProvider,
        ILogger<MakeItemsReleasedProvider> logger)
    {
        _station = currentMakeStation.Settings.Number;
        _state = state;
        _soundService = soundService;
        _timeProvider = timeProvider;
        _logger = logger;
        Initialize();

        _state.StateLoaded += OnStateLoaded;
    }

    /// <summary>
    /// Same reload pattern as the in-progress provider, plus the ItemReleased handler.
    /// </summary>
    private void Initialize()
    {
        if (_queue is not null)
        {
            _queue.QueueChanged -= OnQueueChanged;
            _queue.ItemStatusChanged -= OnItemStatusChanged;
            _queue.ItemReleased -= OnItemReleased;
        }

        // To ensure all orders are loaded and nothing is missed, the queue is initialized after subsystems are
        // initialized, and so will never miss loading any orders.
        _queue = _state.GetMakeQueue(_station, createIfMissing: true);

        var releasedItems = _queue.GetItems().Where(ShouldConsider);

        lock (_cacheLock)
        {
            _records = new ConcurrentDictionary<Guid, IMakeItem>(
                releasedItems.ToDictionary(x => x.Id, x => x));
            _cache = null;
        }

        _queue.QueueChanged += OnQueueChanged;
        _queue.ItemStatusChanged += OnItemStatusChanged;
        _queue.ItemReleased += OnItemReleased;
    }

    public List<IMakeItem> GetRecords()
    {
        lock (_cacheLock)
        {
            if (_cache is not null)
            {
                return _cache;
            }

            if (_records.Count == 0)
            {
                _cache = [];
                return _cache;
            }

            _logger.LogDebug("Building cache for released items. Count: {Count}", _records.Count);
            var list = new List<IMakeItem>(_records.Values);
            // Latest release first, then by Order ascending, then by Name, so items released
            // together keep a stable order.
            list.Sort((x, y) =>
            {
                var comparison = Nullable.Compare(y.ReleasedTime, x.ReleasedTime);
                if (comparison != 0)
                {
                    return comparison;
                }

                comparison = x.Order.CompareTo(y.Order);
                if (comparison != 0)
                {
                    return comparison;
                }

                return Comparer<string>.Default.Compare(x.Name, y.Name);
            });

            _cache = list;
            return list;
        }
    }

    /// <summary>
    /// Auto-start items are left out, so only items waiting for a manual start appear here.
    /// </summary>
    public bool ShouldConsider(IMakeItem record)
        => record.Station == _station
           && record.IsReleased
           && record.Status is Status.Pending
           && record.AutoStartItem is false;

    public void Dispose()
    {
        _state.StateLoaded -= OnStateLoaded;
        _queue!.QueueChanged -= OnQueueChanged;
        _queue.ItemStatusChanged -= OnItemStatusChanged;
        _queue.ItemReleased -= OnItemReleased;
    }

    private void OnStateLoaded()
    {
        Initialize();
        Updated?.Invoke();
    }

    private void OnQueueChanged(CollectionChangeType changeType, IMakeItem record)
    {
        if (changeType == CollectionChangeType.ItemAdded)
        {
            if (ShouldConsider(record))
            {
                Add(record);
            }
        }
        else if (changeType == CollectionChangeType.ItemRemoved)
        {
            Remove(record);
        }
    }

    private void OnItemReleased(IMakeItem record)
    {
        if (ShouldConsider(record))
        {
            Add(record);
        }
    }

    private void OnItemStatusChanged(IMakeItem record, Status status)
    {
        if (ShouldConsider(record))
        {
            Add(record);
        }
        else
        {
            Remove(record);
        }
    }

    /// <summary>
    /// Unlike the in-progress provider, a repeated id replaces the stored instance and refreshes
    /// the sort, but raises no event or sound.
    /// </summary>
    private void Add(IMakeItem record)
    {
        if (_records.TryAdd(record.Id, record) is false)
        {
            // Overwriting matters when a status change hands over a fresh instance with new times
            // or order.
            _records[record.Id] = record;
            InvalidateCache();
            return;
        }

        // Invalidate before notifying so an Added handler that calls GetRecords sees the new item.
        InvalidateCache();
        NotifySoundService();
        Added?.Invoke(record);
    }

    private void Remove(IMakeItem record)
    {
        if (_records.TryRemove(record.Id, out var removed))
        {
            lock (_cacheLock)
            {
                _cache?.Remove(removed);
            }
            Removed?.Invoke(record);

            // Recording when the list emptied drives the sound delay in NotifySoundService.
            if (_records.IsEmpty)
            {
                // Not using IClock as don't need an exact time, and would want to ignore the suppression flag.
                _lastEmpty = _timeProvider.GetLocalNow();
            }
        }
    }

    /// <summary>
    /// A sound plays only when the list goes from empty to one item, and not within
    /// NotificationDelay of last emptying.
    /// </summary>
    private void NotifySoundService()
    {
        // Having more than one record would mean only one sound would em emitted, not enough to warrant a notification,
        // when we choose not to flood the kitchen with a sound for each order.
        if (_records.Count > 1)
        {
            return;
        }

        // Because we send all the orders in a single message, the orders are inserted in the production queues
        // one after another. To avoid playing a sound for each order added, we wait a few seconds (by measuring
        // the last time a record was removed).
        if (_lastEmpty.AddSeconds(NotificationDelay) > _timeProvider.GetLocalNow())
        {
            return;
        }

        _soundService.Trigger(Sound.WorkReady);
    }

    private void InvalidateCache()
    {
        lock (_cacheLock)
        {
            _cache = null;
        }
    }
}
