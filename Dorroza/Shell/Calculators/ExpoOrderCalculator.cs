using Dorroza.Shell.Resolvers;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Expo.Providers;
using Dorroza.State;

namespace Dorroza.Shell.Calculators;

/// <summary>
/// Calculator for expo orders on <see cref="Stations.Expo.ExpoBoard"/>
/// </summary>
internal class ExpoOrderCalculator : IExpoOrderCalculator
{
    private readonly ICurrentDevice _currentDevice;
    private readonly ICurrentStation _currentStation;
    private readonly IExpoItemModifierProvider _expoItemModifierProvider;
    private readonly IServiceItemResolver _serviceItemResolver;
    private readonly IDestinationResolver _destinationResolver;
    private Dictionary<Guid, int> _orderHeightCache;

    /// <summary>
    /// Default constructor
    /// </summary>
    public ExpoOrderCalculator(ICurrentDevice currentDevice,
                               ICurrentStation currentStation,
                               IExpoItemModifierProvider expoItemModifierProvider,
                               IServiceItemResolver serviceItemResolver,
                               IDestinationResolver destinationResolver)
    {
        _currentDevice = currentDevice;
        _currentStation = currentStation;
        _expoItemModifierProvider = expoItemModifierProvider;
        _serviceItemResolver = serviceItemResolver;
        _destinationResolver = destinationResolver;
        _orderHeightCache = new Dictionary<Guid, int>();
    }

    /// <inheritdoc />
    public int CalculateOrderHeight(IExpoOrder order)
    {
        // If the order has been cached, return the cached height to avoid recalculating every render
        if (_orderHeightCache.TryGetValue(order.Id, out var cachedHeight))
        {
            // A cached height is kept until the order finishes, so later changes such as toggling
            // ExpoItemsVisible do not recompute it.
            return cachedHeight;
        }

        // These pixel constants mirror the rendered layout. The base is 68 + 72 + 12 = 152, plus
        // 32 for timing and each item's height, or 50 when items are hidden.
        int calculatedHeight = 0;

        // 68px header - Order Number, Prefix + Order Number + Fulfillment Type, Status
        calculatedHeight += 68;

        // 72px fixed footer - Options, Start/Finish button
        calculatedHeight += 72;

        // 12px for margin below the footer
        calculatedHeight += 12;

        // 32px for order timing
        if (order.Order.RequestedFinishTime is not null || _currentDevice.System.OrderTimingVisible || _destinationResolver.IsOrderTimerVisible(order.DestinationNumber))
        {
            // The timing row appears if any one of the three conditions holds.
            calculatedHeight += 32;
        }

        if (_currentStation.Settings.ExpoItemsVisible)
        {
            // add the height of every order item
            foreach (var item in order.Items)
            {
                calculatedHeight += CalculateItemHeight(item.OrderItem);
            }

            // account for a td-fulfillment in the table (destination + batch)
            var serviceItems = _serviceItemResolver.GetServiceItems(order.Order);
            if (serviceItems.Any() || _currentDevice.System.FulfillmentBatchVisible)
            {
                // The 58px fulfillment row is added only when items are shown and there are
                // service items or batch display is on.
                calculatedHeight += 58;
            }
        }
        else
        {
            // the transaction footer is displayed when hiding items
            calculatedHeight += 50;
        }

        // Cache our height
        if (_orderHeightCache.TryAdd(order.Id, calculatedHeight))
        {
            // When things in the order change, invalidate the cache for this order
            order.Changed += OnExpoOrderChanged;
        }

        // TryAdd succeeds only on first insertion, so the Changed handler is attached once per
        // cached order.
        return calculatedHeight;
    }

    /// <summary>
    /// Handler for the expo order change event - invalidates the height cache when the order is finished
    /// </summary>
    private void OnExpoOrderChanged(IExpoOrder order, ExpoOrderChangeType type)
    {
        // Only the transition to finished drops the cache entry and detaches the handler; other
        // changes leave the cached height in place.
        if (type == ExpoOrderChangeType.Status && order.IsFinished)
        {
            // Order is finished, will not be displayed, thus invalidate its caches.
            order.Changed -= OnExpoOrderChanged;
            _orderHeightCache.Remove(order.Id);
        }
    }

    /// <inheritdoc />
    public int CalculateItemHeight(IOrderItem item)
    {
        var calculatedHeight = 0;

        // tr-orderitem:
        calculatedHeight += 68;
        var modifiers = _expoItemModifierProvider.GetExpoItemModifiers(item);
        foreach (var modifier in modifiers)
        {
            // For example, an item with two modifiers is 68 + 2 × 32 = 132px.
            calculatedHeight += 32;  // 32px per modifier
        }

        return calculatedHeight;
    }
}
