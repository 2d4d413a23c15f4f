/*
 * Removes deleted day parts and orders from state, then takes the removed orders' work off the
 * station queues, and finally hands the device sequences to the event processor. Before each
 * deleted order is removed from state, its items and modifiers are walked through their workflow
 * steps, and make items, expo order ids and fulfillment order ids are collected per station
 * number. The queues are updated from these maps only once, after every deleted order is gone.
 */
using Dorroza.State.Eventing;

namespace Dorroza.State.Maintenance.Tasks;

internal class PurgeTask
{
    /// <summary>
    /// Day parts and orders whose Id is in this set are purged; other ids have no effect.
    /// </summary>
    private readonly HashSet<Guid> _deletedObjectIds;
    private readonly List<DeviceSequence> _deviceSequences;
    private readonly IEventProcessorInternal _eventProcessor;

    /// <summary>
    /// Expo order ids by station number; a set, so an order reached through several items is
    /// removed from that station's queue once.
    /// </summary>
    private readonly Dictionary<int, HashSet<Guid>> _expoOrdersByStation;
    /// <summary>
    /// Fulfillment order ids by station number, deduplicated in the same way as expo orders.
    /// </summary>
    private readonly Dictionary<int, HashSet<Guid>> _fulfillmentOrdersByStation;
    /// <summary>
    /// Make items by station number; a list, so each make step adds its own item with no
    /// deduplication.
    /// </summary>
    private readonly Dictionary<int, List<IMakeItemInternal>> _makeItemsByStation;
    private readonly IStateInternal _state;

    //--------------------------------------------------------------------------

    public PurgeTask(
        HashSet<Guid> deletedObjectIds,
        List<DeviceSequence> deviceSequences,
        IStateInternal state,
        IEventProcessorInternal eventProcessor)
    {
        _deletedObjectIds = deletedObjectIds;
        _deviceSequences = deviceSequences;
        _eventProcessor = eventProcessor;

        // The maps start empty here and are filled only while deleted orders are walked during
        // Execute.
        _expoOrdersByStation = [];
        _fulfillmentOrdersByStation = [];
        _makeItemsByStation = [];
        _state = state;
    }

    //--------------------------------------------------------------------------

    internal void Execute()
    {
        PurgeDayParts();
        PurgeOrders();
        // The device sequences are passed on as given, after all removals.
        _eventProcessor.UpdateDeviceSequences(_deviceSequences);
    }

    //--------------------------------------------------------------------------

    private void CalculateItemsToPurge(IOrderInternal order)
    {
        foreach (var item in order.ItemsInternal)
        {
            CalculateItemsToPurge(item);
        }
    }

    //--------------------------------------------------------------------------

    private void CalculateItemsToPurge(IOrderItemInternal orderItem)
    {
        // Each step's StationItem is cast according to the step's station type: make steps hold
        // make items, expo steps hold expo items, and every other type is treated as fulfillment.
        // A mismatched item throws InvalidCastException.
        foreach (var step in orderItem.WorkflowInternal.Steps)
        {
            if (step.StationType == StationType.Make)
            {
                // Make items themselves are collected, because make queues remove items rather
                // than orders.
                var makeItem = (IMakeItemInternal)step.StationItem;

                if (!_makeItemsByStation.TryGetValue(makeItem.Station, out var items))
                {
                    items = [];
                    _makeItemsByStation.Add(makeItem.Station, items);
                }

                items.Add(makeItem);
            }
            else if (step.StationType == StationType.Expo)
            {
                var expoItem = (IExpoItemInternal)step.StationItem;

                if (!_expoOrdersByStation.TryGetValue(expoItem.Station, out var orders))
                {
                    orders = [];
                    _expoOrdersByStation.Add(expoItem.Station, orders);
                }

                // For expo steps the owning expo order id is stored, because expo queues remove
                // whole orders.
                orders.Add(expoItem.ExpoOrderInternal.Id);
            }
            else
            {
                var fulfillmentItem = (IFulfillmentItemInternal)step.StationItem;

                if (!_fulfillmentOrdersByStation.TryGetValue(fulfillmentItem.Station, out var orders))
                {
                    orders = [];
                    _fulfillmentOrdersByStation.Add(fulfillmentItem.Station, orders);
                }

                // The fulfillment order id is stored, matching how fulfillment queues remove
                // orders by id.
                orders.Add(fulfillmentItem.FulfillmentOrder.Id);
            }
        }

        // Modifiers follow the same rules recursively, so their steps' items come off the queues
        // too.
        foreach (var modifierItem in orderItem.ModifiersInternal)
        {
            CalculateItemsToPurge(modifierItem);
        }
    }

    //--------------------------------------------------------------------------

    private void PurgeDayParts()
    {
        // Iterates a copy, so removing day parts from state does not alter the sequence being
        // enumerated.
        var dayParts = _state.GetDayParts().ToList();

        foreach (var dayPart in dayParts.Where(d => _deletedObjectIds.Contains(d.Id)))
        {
            _state.RemoveDayPart(dayPart);
        }
    }

    //--------------------------------------------------------------------------

    private void PurgeOrders()
    {
        // Iterating a copy keeps RemoveOrder from altering the sequence being enumerated.
        var orders = _state.GetOrdersInternal().ToList();

        foreach (var order in orders.Where(o => _deletedObjectIds.Contains(o.Id)))
        {
            PurgeOrder(order);
        }

        // Queues are updated once, after every deleted order has been walked and removed, using
        // the station maps built for all of them.
        UpdateQueues();
    }

    //--------------------------------------------------------------------------

    private void PurgeOrder(IOrderInternal order)
    {
        // Items are collected from the order before it leaves state.
        CalculateItemsToPurge(order);
        _state.RemoveOrder(order);
    }

    //--------------------------------------------------------------------------

    private void UpdateExpoQueues()
    {
        foreach (var stationOrders in _expoOrdersByStation)
        {
            var queue = _state.GetExpoQueueInternal(stationOrders.Key, false);

            foreach (var orderId in stationOrders.Value)
            {
                // Each collected order id is looked up in that station's queue and removed from
                // it.
                var order = queue.GetOrderInternal(orderId);
                queue.RemoveOrder(order);
            }
        }
    }

    //--------------------------------------------------------------------------

    private void UpdateFulfillmentQueues()
    {
        foreach (var stationOrders in _fulfillmentOrdersByStation)
        {
            var queue = _state.GetFulfillmentQueueInternal(stationOrders.Key, false);

            foreach (var orderId in stationOrders.Value)
            {
                var order = queue.GetOrderInternal(orderId);
                queue.RemoveOrder(order);
            }
        }
    }

    //--------------------------------------------------------------------------

    private void UpdateMakeQueues()
    {
        foreach (var stationItems in _makeItemsByStation)
        {
            var queue = _state.GetMakeQueueInternal(stationItems.Key, false);
            // Each make queue receives its station's whole item list in one call.
            queue.RemoveItems(stationItems.Value);
        }
    }

    //--------------------------------------------------------------------------

    private void UpdateQueues()
    {
        UpdateFulfillmentQueues();
        UpdateExpoQueues();
        UpdateMakeQueues();
    }
}
