/*
 * Keeps the base class's filter records in step with one station's expo queue. At construction it
 * adds a record for each unfinished order at the station, then follows three queue events.
 * Additions, releases and non-finished status changes add or update a record, while removals and a
 * Finished status remove it. Each record carries the order id, its released flag, the destination
 * number and the first character of the name. Dispose detaches the three handlers; while they stay
 * attached, the queue keeps a reference to this provider.
 */
using Dorroza.Settings;
using Dorroza.Shell.Providers;
using Dorroza.State;

namespace Dorroza.Shell.Stations.Expo.Providers;

internal class ExpoFiltersProvider : FiltersProviderBase<IExpoOrder>
{
    private readonly IExpoQueue _queue;
    
    public ExpoFiltersProvider(IState state, ISettingsService settingsService, int station) : base(settingsService, station)
    {
        // Existing orders are loaded before the handlers are attached.
        _queue = state.GetExpoQueue(station, true);
        
        InitializeItems();

        _queue.QueueChanged += OnQueueChanged;
        _queue.OrderStatusChanged += OnOrderStatusChanged;
        _queue.OrderReleased += OnOrderReleased;
    }

    private void OnOrderReleased(IExpoOrder item)
    {
        if (ShouldConsiderItem(item))
        {
            AddOrUpdateItem(item, item.Id);   
        }
    }

    public override void Dispose()
    {
        _queue.QueueChanged -= OnQueueChanged;
        _queue.OrderStatusChanged -= OnOrderStatusChanged;
        _queue.OrderReleased -= OnOrderReleased;
    }

    private void OnOrderStatusChanged(IExpoOrder item, Status status)
    {
        // A Finished order is removed without the station check, because ShouldConsiderItem would
        // reject it anyway.
        if(status == Status.Finished)
        {
            RemoveItem(item.Id);
        }
        else
        {
            if (ShouldConsiderItem(item))
            {
                AddOrUpdateItem(item, item.Id);   
            }
        }
    }

    
    private void OnQueueChanged(CollectionChangeType change, IExpoOrder item)
    {
        if (change == CollectionChangeType.ItemAdded)
        {
            if (ShouldConsiderItem(item))
            {
                AddOrUpdateItem(item, item.Id); 
            }
        }
        else if (change == CollectionChangeType.ItemRemoved)
        {
            RemoveItem(item.Id);
        }
    }

    protected override FiltersProviderRecord CreateItem(IExpoOrder item)
    {
        // '\0' stands in for the first letter when the name is null or empty.
        return new FiltersProviderRecord(item.Id, item.IsReleased, item.DestinationNumber, string.IsNullOrEmpty(item.Name) ? '\0' : item.Name[0]);
    }

    private void InitializeItems()
    {
        var items = _queue.GetOrders();

        // Clears the records kept by the base class before refilling them from the queue's current
        // orders.
        _items.Clear();

        foreach (var item in items)
        {
            if (ShouldConsiderItem(item))
            {
                AddOrUpdateItem(item, item.Id);
            }
        }
    }

    /// <summary>
    /// An order counts only if it belongs to this queue's station and is not finished.
    /// </summary>
    public bool ShouldConsiderItem(IExpoOrder item) => item.Station == _queue.Station 
                                                       && item.Status != Status.Finished;
    

    /// <summary>
    /// Changes the existing record in place and returns the same instance, so any holder of that
    /// record sees the new values.
    /// </summary>
    protected override FiltersProviderRecord UpdateItem(FiltersProviderRecord existing, IExpoOrder item)
    {
        existing.Destination = item.DestinationNumber;
        existing.InProgress = item.IsReleased;
        existing.StartsWith = string.IsNullOrEmpty(item.Name) ? '\0' : item.Name[0];
        return existing;
    }
}
