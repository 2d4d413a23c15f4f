/*
 * Marks a make item whose order also has items routed through a make step at another station.
 * Initialization looks up the order, builds the query for those items and fixes visibility once.
 * Update notifications for the same order then trigger a debounced re-render, and the color and
 * tooltip helpers read the current release state through the query.
 */
using Dorroza.State;
using Dorroza.State.Changes;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.Shell.Stations.Overwatch.Production.Make;

public partial class DependencyIcon : Components.BaseComponent
{
    [Inject] private IOrderChangeNotifier OrderChangeNotifier { get; set; }

    /// <summary>
    /// This is a deferred LINQ query, so each Any call re-enumerates the order's items and sees
    /// their current release flags.
    /// </summary>
    private IEnumerable<IOrderItem> _itemsOnOtherStations = Array.Empty<IOrderItem>();
    private bool _visible = false;
    private IOrder _order = null;

    [Parameter] public IMakeItem MakeItem { get; set; }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        _order = State.GetOrder(MakeItem.Order);
        _itemsOnOtherStations = GetItemsOnOtherStations();

        // Visibility is decided only here; later order updates re-render but never recompute it.
        _visible = _itemsOnOtherStations.Any();
        OrderChangeNotifier.Updated += OnOrderUpdated;
    }
    public override void Dispose()
    {
        OrderChangeNotifier.Updated -= OnOrderUpdated;
        base.Dispose();
    }
    private void OnOrderUpdated(OrderChange change)
    {
        // Updates for other orders are ignored, so they cause no render.
        if (change.Order.Id == MakeItem.OrderItem.Order)
            ReRenderDebounced();
    }
    private IEnumerable<IOrderItem> GetItemsOnOtherStations()
    {
        // Expo-only items and this item itself are excluded. An item counts only if some workflow
        // step is a make item at a different station.
        return _order.Items
            .Where(i => !i.IsExpoOnly && i.Id != MakeItem.OrderItem.Id)
            .Where(i => i.Workflow.Steps.Any(s => s.StationItem is IMakeItem otherMakeItem && otherMakeItem.Station != MakeItem.Station));
    }
    private bool PossiblyBlocked()
    {
        if (!_visible)
            return false;

        if (MakeItem.IsReleased)
            return false;

        if (!_itemsOnOtherStations.Any())
            return false;

        // Release counts as blocked when any other-station item is still unreleased and takes part
        // in timing sync; items excluded from timing sync never block.
        return _itemsOnOtherStations.Any(i => !i.IsReleased && !i.ExcludeFromTimingSync);
    }
    private Color GetColor()
    {
        if (!_visible)
            return Color.Transparent;

        if (PossiblyBlocked())
            return Color.Primary;

        return Color.Default;
    }
    private string GetTooltip()
    {
        if (!_visible)
            return string.Empty;

        if (PossiblyBlocked())
            return "Release is linked to items on other stations";

        return "Order has items on other stations";
    }
}
