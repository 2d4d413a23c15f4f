/*
 * Keeps a per-station list of overwatch items for display, filtered by the backlog, released and
 * in-progress flags. Initialization creates the item provider and a debouncer for the station
 * number and subscribes to provider changes. Data reloads on every parameter set, and after a
 * debounce on each change, which also forces a render. Each load fills a spare list, swaps it in
 * and records the ids of the first released-but-unstarted item and the first backlog item.
 */
using Station = Dorroza.Settings.Site.Station;
using Dorroza.Settings.Site;
using Dorroza.Shell.Components.Display;
using Dorroza.Shell.Extensions;
using Dorroza.Shell.Providers;
using Dorroza.Shell.Stations.Overwatch.Providers;
using Dorroza.Shell.Utilities;
using Dorroza.State;
using Dorroza.Threading;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dorroza.Shell.Stations.Overwatch.Production.Make;

public partial class DetailsTable : Components.BaseComponent
{
    [Parameter] public bool Collapsed { get; set; }
    [Parameter] public int Height { get; set; }
    [Parameter] public Station Station { get; set; }
    [Parameter] public bool ShowBacklog { get; set; }
    [Parameter] public bool ShowReleased { get; set; }
    [Parameter] public bool ShowInProgress { get; set; }

    [Inject] private IDebouncerFactory DebouncerFactory { get; set; }
    [Inject] private IOverwatchItemsProviderFactory OverwatchItemsProviderFactory { get; set; }
    [Inject] private IPriorityFormatter PriorityFormatter { get; set; }
    [Inject] private IOrderDetailsDialogProvider OrderDetailsDialogProvider { get; set; }

    private List<OverwatchItemsProvider.OverwatchItem> Items = new();
    /// <summary>
    /// The provider fills this spare list, and it trades places with Items on each load so the
    /// rendered list is not the one being filled.
    /// </summary>
    private List<OverwatchItemsProvider.OverwatchItem> _bufferItems = new();

    private IOverwatchItemsProvider _provider = null;
    private IDebouncer _debouncer = null;
    private IStation _station = null;
    private IMakeQueue _queue = null;

    /// <summary>
    /// Both ids are null when no item matches.
    /// </summary>
    private Guid? _firstReleased = null;
    private Guid? _firstBacklog = null;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        _debouncer = DebouncerFactory.Create();
        _provider = OverwatchItemsProviderFactory.Create(Station.Number);
        _station = State.GetStation(Station.Number);
        _queue = State.GetMakeQueue(Station.Number, true);

        _provider.Changed += OnDataChanged;
    }
    protected override async Task OnParametersSetAsync()
    {
        LoadData();
    }

    public override void Dispose()
    {
        // Unsubscribing before disposing the debouncer keeps a late change event from scheduling
        // work on a disposed debouncer.
        _provider.Changed -= OnDataChanged;
        _debouncer.Dispose();
        base.Dispose();
    }
    private void OnDataChanged()
    {
        // A burst of change events collapses into one reload and render once the 1000 delay passes
        // without a new event.
        _debouncer.Debounce(1000, () =>
        {
            LoadData();
            ReRender();
        });
    }
    internal void LoadData()
    {
        _provider.PopulateItems(ShowBacklog, ShowReleased, ShowInProgress, _bufferItems);
        var newBuffer = Items;
        Items = _bufferItems;
        _bufferItems = newBuffer;

        // Ids follow the provider's order. For example, items [released and started, released,
        // unreleased] set _firstReleased to the second item and _firstBacklog to the third.
        _firstReleased = Items.FirstOrDefault(i => i.Item.IsReleased && !i.Item.IsStarted)?.Item.Id;
        _firstBacklog = Items.FirstOrDefault(i => !i.Item.IsReleased)?.Item.Id;
    }
    private string FormatDuration(int seconds)
    {
        // For example, 90 becomes a span of one minute thirty seconds, which the ToFormattedString
        // extension then formats.
        return TimeSpan.FromSeconds(seconds).ToFormattedString();
    }
}
