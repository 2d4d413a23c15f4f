/*
 * Keeps filter records for the unfulfilled orders of one station's fulfillment queue and follows
 * queue and status events to add, update or remove them in the base class's item set. The queue is
 * fetched and created if missing, and items are built from it before the handlers are attached.
 * Each record holds the order id, its released flag, its destination number and the first
 * character of its name.
 */
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Shell.Providers;
using Dorroza.State;

namespace Dorroza.Shell.Stations.Fulfillment.Providers;

internal class FulfillmentFiltersProvider : FiltersProviderBase<IFulfillmentOrder>
{
    private readonly IFulfillmentQueue _queue;
    public FulfillmentFiltersProvider(IState state, ISettingsService settingsService, int station) : base(settingsService, station)
    {
        _queue = state.GetFulfillmentQueue(station, createIfMissing: true);

        InitializeItems();

        _queue.QueueChanged += OnQueueChanged;
        _queue.OrderStatusChanged += OnOrderStatusChanged;
    }

    public override void Dispose()
    {
        _queue.QueueChanged -= OnQueueChanged;
        _queue.OrderStatusChanged -= OnOrderStatusChanged;
    }

    private void OnOrderStatusChanged(IFulfillmentOrder item)
    {
        // Fulfilled orders are removed whatever ShouldConsiderItem would return.
        if (item.IsFulfilled)
        {
            RemoveItem(item.Id);
            return;
        }

        if (ShouldConsiderItem(item))
            AddOrUpdateItem(item, item.Id);
    }

    private void OnQueueChanged(CollectionChangeType change, IFulfillmentOrder item)
    {
        if (change is CollectionChangeType.ItemAdded && ShouldConsiderItem(item))
        {
            AddOrUpdateItem(item, item.Id);
            return;
        }

        // Removals are applied by id without the station check.
        if (change is CollectionChangeType.ItemRemoved)
            RemoveItem(item.Id);
    }

    /// <summary>
    /// A null or empty name is stored as '\0' for the starts-with character, and UpdateItem applies
    /// the same rule.
    /// </summary>
    protected override FiltersProviderRecord CreateItem(IFulfillmentOrder item) => new(
        item.Id, item.Order.IsReleased, item.Order.DestinationNumber, string.IsNullOrEmpty(item.Name) ? '\0' : item.Name[0]
    );
    private void InitializeItems()
    {
        var items = _queue.GetOrders();

        // Clearing first means the set holds only the queue's current orders that pass
        // ShouldConsiderItem.
        _items.Clear();
        foreach (var item in items)
        {
            if (ShouldConsiderItem(item))
                AddOrUpdateItem(item, item.Id);
        }
    }
    public bool ShouldConsiderItem(IFulfillmentOrder item) =>
        item.Station == _queue.Station && !item.IsFulfilled;

    /// <summary>
    /// Changes the existing record in place and returns that same instance.
    /// </summary>
    protected override FiltersProviderRecord UpdateItem(FiltersProviderRecord existing, IFulfillmentOrder item)
    {
        existing.Destination = item.Order.DestinationNumber;
        existing.InProgress = item.Order.IsReleased;
        existing.StartsWith = string.IsNullOrEmpty(item.Name) ? '\0' : item.Name[0];

        return existing;
    }
}
