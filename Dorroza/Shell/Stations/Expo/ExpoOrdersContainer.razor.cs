/*
 * Lays out expo orders as virtualized columns of order cards, with each column filled until the
 * available container height is reached. Columns are computed from the expo orders provider into
 * _cachedColumns, and the Virtualize items provider pages through them. A captured Virtualize
 * reference lets UpdateAsync reload that cache and make Virtualize query it again. Provider events
 * and card disappearance callbacks all lead into UpdateAsync, mostly through debouncers and always
 * via InvokeAsync so the work runs on the renderer's context. Actionable buttons and a sound
 * provider are added after the columns when station and device settings enable them.
 */
using Dorroza.State;
using Dorroza.Components.Device;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Dorroza.Threading;
using Dorroza.Shell.Services;
using MudBlazor;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Dorroza.Settings.Site;

namespace Dorroza.Shell.Stations.Expo;

public class ExpoOrdersContainer : Shell.Components.BaseComponent
{
    [Inject] IDebouncerFactory DebouncerFactory { get; set; } = null!;
    [Inject] ISelectedFilterService SelectedFilterService { get; set; } = null!;
    [Inject] ILayoutService LayoutService { get; set; } = null!;
    [Inject] Stations.Expo.Providers.IExpoOrdersProvider ExpoOrdersProvider { get; set; } = null!;
    [Inject] Calculators.IExpoOrderCalculator ExpoOrderCalculator { get; set; } = null!;

    /// <summary>
    /// Time of the most recent card disappearance, which IsAnimating compares against; it stays
    /// null until the first OnDisappearing call.
    /// </summary>
    DateTimeOffset? _lastAnimationUtc;
    IDebouncer _animationDebouncer = null!;
    /// <summary>
    /// Shared by Added, Updated and Removed, so a burst of provider events collapses into one
    /// reload, kept apart from the disappearance debouncer.
    /// </summary>
    IDebouncer _debouncer = null!;
    Virtualize<ExpoOrderColumn> _virtualizeRef = null!;
    /// <summary>
    /// Filled by SplitIntoColumns. While this list is empty, the items provider reloads it from the
    /// orders provider on its next request.
    /// </summary>
    private List<ExpoOrderColumn> _cachedColumns = [];

    private class ExpoOrderColumn
    {
        public List<IExpoOrder> Orders { get; set; } = [];
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "StretchItems", StretchItems.None);
        builder.AddComponentParameter(3, "AlignItems", AlignItems.Start);
        builder.AddComponentParameter(4, "Justify", Justify.FlexStart);
        builder.AddComponentParameter(5, "Class", "mt-4 ml-2");
        builder.AddComponentParameter(6, "Style", "height: 100%;");
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<Virtualize<ExpoOrderColumn>>(8);
            // Columns are supplied on demand by GetVirtualizeColumns rather than as a fixed Items
            // collection, so RefreshDataAsync can query again after the cache changes.
            content.AddComponentParameter(9, "ItemsProvider", (ItemsProviderDelegate<ExpoOrderColumn>)GetVirtualizeColumns);
            content.AddComponentParameter(10, "OverscanCount", 4);
            content.AddComponentParameter(11, "EmptyContent", (RenderFragment)(empty =>
            {
                empty.OpenElement(12, "div");
                empty.AddAttribute(13, "class", "pa-0 ma-0 justify-center align-content-center d-flex flex-wrap");
                empty.AddAttribute(14, "style", "width: 100%; height: 100%;");
                empty.OpenComponent<MudText>(15);
                empty.AddComponentParameter(16, "Class", "mb-16");
                empty.AddComponentParameter(17, "Style", "color: var(--mud-palette-text-disabled);");
                empty.AddComponentParameter(18, "Typo", Typo.h4);
                empty.AddAttribute(19, "ChildContent", (RenderFragment)(text =>
                {
                    text.OpenElement(20, "b");
                    text.AddContent(21, GetNoOrdersMessage());
                    text.CloseElement();
                }));
                empty.CloseComponent();
                empty.CloseElement();
            }));
            content.AddComponentParameter(22, "ItemContent", (RenderFragment<ExpoOrderColumn>)(column => item =>
            {
                item.OpenComponent<KonStack>(23);
                item.AddComponentParameter(24, "Style", "scroll-snap-align: start;");
                item.AddComponentParameter(25, "Class", "mr-3");
                item.AddAttribute(26, "ChildContent", (RenderFragment)(orders =>
                {
                    foreach (var order in column.Orders)
                    {
                        orders.OpenElement(27, "div");
                        orders.AddAttribute(28, "class", "mb-4");
                        // Keying each wrapper by order id lets Blazor keep a card's component
                        // instance with its order when orders shift between columns.
                        orders.SetKey(order.Id);
                        orders.OpenComponent<ExpoOrder.DisappearingExpoOrderCard>(29);
                        orders.AddComponentParameter(30, "ExpoOrder", order);
                        orders.AddComponentParameter(31, "OnDisappearing", EventCallback.Factory.Create(this, OnDisappearing));
                        orders.CloseComponent();
                        orders.CloseElement();
                    }
                }));
                item.CloseComponent();
            }));
            // UpdateAsync uses this captured reference to call RefreshDataAsync; it stays null
            // until the Virtualize component has rendered.
            content.AddComponentReferenceCapture(32, value => _virtualizeRef = (Virtualize<ExpoOrderColumn>)value);
            content.CloseComponent();
            content.AddMarkupContent(34, "<div>&nbsp;</div>");
        }));
        builder.CloseComponent();

        // The same setting also takes 54 off the column height in SplitIntoColumns, which leaves
        // room for the buttons.
        if (CurrentStation.Settings.ActionableButtonsVisible)
        {
            builder.OpenComponent<Shell.Components.Buttons.ActionableButtons<IExpoOrder>>(35);
            builder.CloseComponent();
        }

        if (CurrentDevice.Settings.SoundWorkReady)
        {
            builder.OpenComponent<Shell.Monitors.ActionableSoundProvider<IExpoOrder>>(36);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Serves a window of the cached columns. Example: with 5 columns, StartIndex 3 and Count 4,
    /// count becomes min(4, 5 - 3) = 2, so columns 3 and 4 are returned with a total of 5.
    /// </summary>
    private ValueTask<ItemsProviderResult<ExpoOrderColumn>> GetVirtualizeColumns(ItemsProviderRequest request)
    {
        // An empty cache is reloaded here, so when there are no orders the provider is queried on
        // every request.
        if (_cachedColumns.Count == 0)
            LoadCachedColumns();

        var totalCount = _cachedColumns.Count;

        // A start past the end or a non-positive count returns no items but still reports the real
        // total, which Virtualize uses to size its scroll area.
        if (request.StartIndex >= totalCount || request.Count <= 0)
            return ValueTask.FromResult(new ItemsProviderResult<ExpoOrderColumn>(
                Array.Empty<ExpoOrderColumn>(), totalCount));

        var count = Math.Min(request.Count, totalCount - request.StartIndex);
        return ValueTask.FromResult(new ItemsProviderResult<ExpoOrderColumn>(
            _cachedColumns.GetRange(request.StartIndex, count), totalCount));
    }

    private void LoadCachedColumns()
    {
        _cachedColumns = SplitIntoColumns(ExpoOrdersProvider.GetRecords());
    }

    /// <summary>
    /// Packs orders into columns in their given order and starts a new column when the next order
    /// would reach maxHeight. Example: ContainerHeight 604 gives 600, or 546 with buttons. Heights
    /// 300, 250 and 100 give [300, 250] and [100] without buttons. With buttons, 300 + 250 = 550
    /// reaches 546, so they give [300] and [250, 100].
    /// </summary>
    private List<ExpoOrderColumn> SplitIntoColumns(IEnumerable<IExpoOrder> orders)
    {
        var maxHeight = LayoutService.ContainerHeight - 4;

        if (CurrentStation.Settings.ActionableButtonsVisible)
            maxHeight -= 54;

        var columns = new List<ExpoOrderColumn>();
        var currentColumn = new ExpoOrderColumn();
        columns.Add(currentColumn);
        var currentHeight = 0;
        foreach (var order in orders)
        {
            var h = ExpoOrderCalculator.CalculateOrderHeight(order);
            // The Count check places the first order of a column even when its own height reaches
            // maxHeight, so a single tall order gets a column to itself.
            if (currentColumn.Orders.Count > 0 && currentHeight + h >= maxHeight)
            {
                currentColumn = new ExpoOrderColumn();
                columns.Add(currentColumn);
                currentHeight = 0;
            }
            currentColumn.Orders.Add(order);
            currentHeight += h;
        }
        // Only the initial column can be empty at this point, which happens when there are no
        // orders; removing it returns an empty list, so EmptyContent is shown.
        if (currentColumn.Orders.Count == 0)
            columns.RemoveAt(columns.Count - 1);
        return columns;
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        _animationDebouncer = DebouncerFactory.Create();
        _debouncer = DebouncerFactory.Create();
        // Handlers are attached only after both debouncers exist, because every handler except
        // OnRecalled uses _debouncer.
        ExpoOrdersProvider.Added += OnAdded;
        ExpoOrdersProvider.Updated += OnUpdated;
        ExpoOrdersProvider.Recalled += OnRecalled;
        ExpoOrdersProvider.Removed += OnRemoved;
    }

    /// <summary>
    /// Handlers are detached before the debouncers are disposed, so no provider event can schedule
    /// work on a disposed debouncer.
    /// </summary>
    public override void Dispose()
    {
        ExpoOrdersProvider.Added -= OnAdded;
        ExpoOrdersProvider.Updated -= OnUpdated;
        ExpoOrdersProvider.Recalled -= OnRecalled;
        ExpoOrdersProvider.Removed -= OnRemoved;
        _animationDebouncer.Dispose();
        _debouncer.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// Called by a card as it disappears; records the time and schedules a reload with zero delay
    /// on the animation debouncer.
    /// </summary>
    void OnDisappearing()
    {
        _lastAnimationUtc = DateTimeOffset.UtcNow;
        _animationDebouncer.Debounce(0, () =>
        {
            _ = InvokeAsync(UpdateAsync);
        });
    }

    /// <summary>
    /// Added, Updated and Removed skip scheduling a reload while this returns true, which leaves
    /// the reload to OnDisappearing.
    /// </summary>
    bool IsAnimating() => _lastAnimationUtc?.AddMilliseconds(0) > DateTimeOffset.UtcNow;

    void OnRemoved(IExpoOrder order)
    {
        // Removing a finished order schedules nothing here; only unfinished removals trigger a
        // reload.
        if (!IsAnimating() && !order.IsFinished)
        {
            _debouncer.Debounce(DebounceDelay, () =>
            {
                _ = InvokeAsync(UpdateAsync);
            });
        }
    }

    void OnAdded(IExpoOrder order)
    {
        if (!IsAnimating())
        {
            _debouncer.Debounce(DebounceDelay, () =>
            {
                _ = InvokeAsync(UpdateAsync);
            });
        }
    }

    void OnRecalled(IExpoOrder order)
    {
        // Recalls bypass both the animation check and the debouncer and reload at once.
        _ = InvokeAsync(UpdateAsync);
    }

    void OnUpdated()
    {
        if (!IsAnimating())
        {
            _debouncer.Debounce(DebounceDelay, () =>
            {
                _ = InvokeAsync(UpdateAsync);
            });
        }
    }

    /// <summary>
    /// The cache is rebuilt before RefreshDataAsync, so Virtualize queries GetVirtualizeColumns
    /// against the new columns; ReRender then redraws the rest of the component.
    /// </summary>
    async Task UpdateAsync()
    {
        LoadCachedColumns();
        if (_virtualizeRef is not null)
            await _virtualizeRef.RefreshDataAsync();
        ReRender();
    }

    /// <summary>
    /// The InProgress status filter gets its own empty-state message, and every other status gets
    /// the general one.
    /// </summary>
    string GetNoOrdersMessage() => SelectedFilterService.Status switch
    {
        StatusFilterType.InProgress => Resources.NoOrdersInProgress,
        _ => Resources.NoOrders
    };
}
