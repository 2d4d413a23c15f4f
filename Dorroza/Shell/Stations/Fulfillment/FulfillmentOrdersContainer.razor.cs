/*
 * Lays out the provider's fulfillment orders as virtualized columns sized to fit the container
 * height. Orders are packed into columns in provider order and cached, and Virtualize pages
 * through that cache via GetVirtualizeColumns. Provider events rebuild the cache through
 * UpdateAsync, mostly after a debounce. For two seconds after a card disappears, add, update and
 * remove events are ignored, so the hidden card keeps its slot until one scheduled refresh
 * rebuilds the columns. Recalls refresh at once.
 */
using System.Threading.Tasks;
using KonStack = Dorroza.Components.Device.KonStack;
using Dorroza.Settings.Site;

namespace Dorroza.Shell.Stations.Fulfillment;

using Dorroza.Components.Device;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Monitors;
using Dorroza.Shell.Resolvers;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Fulfillment.FulfillmentOrder;
using Dorroza.Shell.Stations.Fulfillment.Providers;
using Dorroza.Shell.Utilities;
using Dorroza.State;
using Dorroza.State.Changes;
using Dorroza.Threading;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class FulfillmentOrdersContainer : BaseComponent
{
    internal class FulfillmentOrderColumn
    {
        public List<IFulfillmentOrder> Orders { get; set; } = new();
    }

    /// <summary>
    /// Time the last card disappeared. It stays null until a card disappears, and while null
    /// IsAnimating returns false.
    /// </summary>
    private DateTimeOffset? _lastAnimationUtc;
    private List<FulfillmentOrderColumn> _cachedColumns = new();
    private IDebouncer _animationDebouncer;
    private IDebouncer _debouncer;
    private Virtualize<FulfillmentOrderColumn> _virtualizeRef;

    [Inject]
    private IScaleManager ScaleManager { get; set; }

    [Inject]
    private ILayoutService LayoutService { get; set; }

    [Inject]
    private ISelectedFilterService SelectedFilterService { get; set; }

    [Inject]
    private IFulfillmentOrdersProvider FulfillmentOrdersProvider { get; set; }

    [Inject]
    private IDebouncerFactory DebouncerFactory { get; set; }
    
    [Inject]
    private IDestinationResolver DestinationResolver { get; set; }

    /// <summary>
    /// Serves a page of columns from the cache and clamps the count to what remains. With 10
    /// columns, StartIndex 8 and Count 5, it returns columns 8 and 9 with a total of 10. An empty
    /// cache is rebuilt first, so with no orders it is rebuilt on every request.
    /// </summary>
    private ValueTask<ItemsProviderResult<FulfillmentOrderColumn>> GetVirtualizeColumns(ItemsProviderRequest request)
    {
        if (_cachedColumns.Count == 0)
        {
            LoadCachedColumns();
        }

        var total = _cachedColumns.Count;

        if (request.StartIndex >= total || request.Count <= 0)
        {
            return ValueTask.FromResult(new ItemsProviderResult<FulfillmentOrderColumn>(Array.Empty<FulfillmentOrderColumn>(), total));
        }

        var count = Math.Min(request.Count, total - request.StartIndex);
        return ValueTask.FromResult(new ItemsProviderResult<FulfillmentOrderColumn>(_cachedColumns.GetRange(request.StartIndex, count), total));
    }

    private void LoadCachedColumns()
    {
        _cachedColumns = SplitIntoColumns(FulfillmentOrdersProvider.GetRecords());
    }

    /// <summary>
    /// Packs orders greedily, in the order they arrive. The height limit is the container height
    /// minus 4, and a further 54 when actionable buttons are visible.
    /// </summary>
    private List<FulfillmentOrderColumn> SplitIntoColumns(IEnumerable<IFulfillmentOrder> orders)
    {
        var maxHeight = LayoutService.ContainerHeight - 4;

        if (CurrentStation.Settings.ActionableButtonsVisible)
        {
            maxHeight -= 54;
        }

        var columns = new List<FulfillmentOrderColumn>(8);
        var currentColumn = new FulfillmentOrderColumn();
        columns.Add(currentColumn);

        var currentColumnHeight = 0;

        foreach (var order in orders)
        {
            var cardHeight = CalculateOrderHeight(order);

            // An order opens a new column when adding it would reach or pass maxHeight. With
            // ContainerHeight 1000 and buttons visible, maxHeight is 942: five 188-high cards
            // stack to 940, and a sixth would reach 1128, so it starts a new column. A card taller
            // than maxHeight still goes alone into an empty column.
            if (currentColumn.Orders.Count > 0 && (currentColumnHeight + cardHeight) >= maxHeight)
            {
                currentColumn = new FulfillmentOrderColumn();
                columns.Add(currentColumn);
                currentColumnHeight = 0;
            }

            currentColumn.Orders.Add(order);
            currentColumnHeight += cardHeight;
        }

        // Only the first column can be empty at this point, which happens when there are no
        // orders, so the result is then an empty list.
        if (currentColumn.Orders.Count == 0)
        {
            columns.RemoveAt(columns.Count - 1);
        }

        return columns;
    }

    /// <summary>
    /// Every card starts at 188. It gains 32 when a timer shows, which happens when the order has a
    /// requested finish time, when the device shows order timing, or when the resolver enables the
    /// timer for this order's destination.
    /// </summary>
    private int CalculateOrderHeight(IFulfillmentOrder order)
    {
        var height = 188;

        var nameTimerVisible = order.Order.RequestedFinishTime.HasValue;
        var orderTimerVisible = CurrentDevice.System.OrderTimingVisible || DestinationResolver.IsOrderTimerVisible(order.Order.DestinationNumber);

        if (nameTimerVisible || orderTimerVisible)
        {
            height += 32;
        }

        return height;
    }


    protected override void OnInitialized()
    {
        base.OnInitialized();

        _animationDebouncer = DebouncerFactory.Create();
        _debouncer = DebouncerFactory.Create();

        FulfillmentOrdersProvider.Added += OnAdded;
        FulfillmentOrdersProvider.Updated += OnUpdated;
        FulfillmentOrdersProvider.Recalled += OnRecalled;
        FulfillmentOrdersProvider.Removed += OnRemoved;
    }

    /// <summary>
    /// Unsubscribes from the provider before disposing the debouncers, so no event can schedule
    /// work on a disposed debouncer.
    /// </summary>
    public override void Dispose()
    {
        FulfillmentOrdersProvider.Added -= OnAdded;
        FulfillmentOrdersProvider.Updated -= OnUpdated;
        FulfillmentOrdersProvider.Recalled -= OnRecalled;
        FulfillmentOrdersProvider.Removed -= OnRemoved;

        _animationDebouncer.Dispose();
        _debouncer.Dispose();

        base.Dispose();
    }

    /// <summary>
    /// After each render, a set StartsWith filter is reset to null whenever the provider holds no
    /// orders.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        if (SelectedFilterService.StartsWith != null && FulfillmentOrdersProvider.Count == 0)
        {
            SelectedFilterService.StartsWith = null;
        }
    }

    /// <summary>
    /// Runs when a card hides. It stamps the time and schedules a refresh through the animation
    /// debouncer with a 2000 ms delay, which is the same window IsAnimating checks.
    /// </summary>
    private void OnDisappearing()
    {
        _lastAnimationUtc = DateTimeOffset.UtcNow;

        _animationDebouncer.Debounce(2000, () =>
        {
            InvokeAsync(UpdateAsync);
        });
    }

    /// <summary>
    /// Compares the last animation time plus 2000 ms with the current time. When _lastAnimationUtc
    /// is null, the lifted comparison yields false.
    /// </summary>
    private bool IsAnimating()
    {
        var estimatedComplete = _lastAnimationUtc?.AddMilliseconds(2000);
        var currentTime = DateTimeOffset.UtcNow;

        return estimatedComplete > currentTime;
    }

    /// <summary>
    /// Skipped while a card is animating and for fulfilled orders. Every other removal schedules a
    /// debounced refresh.
    /// </summary>
    private void OnRemoved(IFulfillmentOrder order)
    {
        if (IsAnimating())
        {
            return;
        }

        if (order.IsFulfilled)
        {
            return;
        }

        _debouncer.Debounce(DebounceDelay, () =>
        {
            InvokeAsync(UpdateAsync);
        });
    }

    private void OnAdded(IFulfillmentOrder order)
    {
        if (IsAnimating())
        {
            return;
        }

        _debouncer.Debounce(DebounceDelay, () =>
        {
            InvokeAsync(UpdateAsync);
        });
    }

    /// <summary>
    /// Refreshes immediately, bypassing both the animation window and the debouncer.
    /// </summary>
    private void OnRecalled(IFulfillmentOrder order)
    {
        InvokeAsync(UpdateAsync);
    }

    private void OnUpdated()
    {
        if (IsAnimating())
        {
            return;
        }

        _debouncer.Debounce(DebounceDelay, () =>
        {
            InvokeAsync(UpdateAsync);
        });
    }

    /// <summary>
    /// Rebuilds the column cache before asking Virtualize to refetch, so GetVirtualizeColumns
    /// serves the new columns. The reference is null until Virtualize has rendered.
    /// </summary>
    private async Task UpdateAsync()
    {
        LoadCachedColumns();

        if (_virtualizeRef != null)
        {
            await _virtualizeRef.RefreshDataAsync();
        }

        ReRender();
    }

    private string GetNoOrdersMessage()
    {
        return SelectedFilterService.Status == StatusFilterType.InProgress ? Resources.NoOrdersInProgress : Resources.NoOrders;
    }
}
