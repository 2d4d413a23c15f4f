using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Data;
using Dorroza.Data.Site;
using Dorroza.Prediction.Persistence;
using Dorroza.Prediction.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.Prediction.Items;

/// <summary>
/// Holds items in memory, indexed both by id and by name and source id, and mirrors every change
/// into the repository. _lastUpdated is null until a first load succeeds.
/// </summary>
internal class ItemService : IItemService
{
    private const int PageSize = 1000;
    private readonly IDataPager _dataPager;
    private readonly Dictionary<Guid, Item> _itemsById;
    private readonly Dictionary<(string?, string?), Item> _itemsByKey;
    private DateTimeOffset? _lastUpdated;
    private readonly Lock _lockObject;
    private readonly ILogger _logger;
    private readonly INotificationService _notificationService;
    private readonly IRemoteItemProvider _remoteProvider;
    private readonly IPredictionRepository _repository;

    public ItemService(IPredictionRepository repository, IRemoteItemProvider remoteProvider, INotificationService notificationService,
        IDataPager dataPager, ILogger<ItemService> logger)
    {
        _dataPager = dataPager;
        _itemsById = new Dictionary<Guid, Item>();
        _itemsByKey = new Dictionary<(string?, string?), Item>();
        _lockObject = new Lock();
        _logger = logger;
        _notificationService = notificationService;
        _remoteProvider = remoteProvider;
        _repository = repository;
    }

    /// <summary>
    ///     Returns the item of this name and source id, or null when none is known.
    /// </summary>
    public Item? GetItem(string name, string sourceId)
    {
        using Lock.Scope _ = _lockObject.EnterScope();

        return _itemsByKey.GetValueOrDefault((name, sourceId));
    }

    /// <summary>
    ///     Returns one page of <see cref="Item" /> records, in the same way as the durations.
    /// </summary>
    public RecordsWithTime<Item> GetItems(PagedRequest request)
    {
        var results = GetItems(request.UpdatedSince);
        if (results.Records.Count >= request.PageSize)
        {
            List<Item> records = results.Records
                .OrderBy(i => i.Updated)
                .ThenBy(i => i.Id)
                .Skip((request.Page - 1) * request.PageSize)
                .Take(request.PageSize)
                .ToList();
            DateTimeOffset? lastUpdated = records.Count > 0 ? records[^1].Updated : null;

            return new RecordsWithTime<Item>(records, lastUpdated);
        }

        return results;
    }

    public RecordsWithTime<Item> GetItems(DateTimeOffset? updatedSince)
    {
        if (_lastUpdated == null)
        {
            return new RecordsWithTime<Item>(new List<Item>(), null);
        }

        if (_lastUpdated < updatedSince)
        {
            return new RecordsWithTime<Item>(new List<Item>(), _lastUpdated);
        }

        using Lock.Scope _ = _lockObject.EnterScope();

        return new RecordsWithTime<Item>(
            _itemsById.Values.Where(i => updatedSince == null || i.Updated > updatedSince).ToList(),
            _lastUpdated.Value);
    }

    /// <summary>
    ///     Initializes the Item Service from the data repository.
    /// </summary>
    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        _lastUpdated = await _repository.GetItemsLastUpdatedAsync(cancellationToken);

        if (_lastUpdated != null)
        {
            List<Item> items = await _repository.GetItemsAsync(cancellationToken);

            using Lock.Scope _ = _lockObject.EnterScope();

            foreach (Item item in items)
            {
                AddItemToCache(item);
            }
        }
    }

    /// <summary>
    ///     Adds and updates items from a remote service, one page at a time.
    /// </summary>
    /// <returns>True if the refresh succeeded, false otherwise.</returns>
    public async Task<bool> RefreshItemsAsync(RefreshContext context, CancellationToken cancellationToken)
    {
        _logger.LogDebug("Refreshing items from remote.");

        var changed = false;
        bool result = await _dataPager.PageAsync(_lastUpdated, PageSize,
            async r => await _remoteProvider.GetItemsAsync(r, context, cancellationToken),
            async (items, lastUpdated) =>
            {
                foreach (Item item in items)
                {
                    Item? existingItem;

                    using (Lock.Scope _ = _lockObject.EnterScope())
                    {
                        _itemsById.TryGetValue(item.Id, out existingItem);
                    }

                    if (existingItem == null)
                        await _repository.AddItemAsync(item, cancellationToken);
                    else
                        await _repository.UpdateItemAsync(item, cancellationToken);

                    using (Lock.Scope _ = _lockObject.EnterScope())
                    {
                        if (existingItem != null)
                            RemoveItemFromCache(existingItem);

                        AddItemToCache(item);
                    }

                    changed = true;
                }

                await _repository.SetItemsLastUpdatedAsync(lastUpdated);
                _lastUpdated = lastUpdated;
            });

        // Only the leader broadcasts; followers receive their changes from the leader.
        if (changed && context.IsLeader == true)
            _notificationService.Broadcast(new ItemsChangedMessage());

        return result;
    }

    /// <summary>
    ///     Resets the instance.
    /// </summary>
    public void Reset()
    {
        using Lock.Scope _ = _lockObject.EnterScope();

        _itemsById.Clear();
        _itemsByKey.Clear();
        _lastUpdated = null;
    }

    private void AddItemToCache(Item item)
    {
        _itemsById[item.Id] = item;
        _itemsByKey[(item.Name, item.SourceId)] = item;
    }

    private void RemoveItemFromCache(Item item)
    {
        _itemsById.Remove(item.Id);
        _itemsByKey.Remove((item.Name, item.SourceId));
    }
}
