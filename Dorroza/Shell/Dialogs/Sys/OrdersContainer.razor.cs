/*
 * Shows regular orders from State and advance orders from the ordering service together in one
 * table, filtered by a search text and a destination number. LoadDataAsync turns both sources into
 * RowModel rows, merges them newest first and stores them in _viewModel. It runs once on
 * initialization and again whenever the order list, the offset or the advance orders change,
 * through handlers subscribed in OnInitialized and removed in Dispose. The render tree is built by
 * hand: the table calls FilterFunc1, which reads the current _search and _destination, and the
 * toolbar's TableSearch writes those fields back and triggers a rerender. Clicking an order name
 * opens the dialog that matches the row's source.
 */
#pragma warning disable 1591

using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.AdvanceOrders;
using Dorroza.Settings;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Chips;
using Dorroza.Shell.Components.Display;
using Dorroza.Shell.Constants;
using Dorroza.Shell.Dialogs.AdvanceOrderDetails;
using Dorroza.Shell.Providers;
using Dorroza.Shell.Resolvers;
using Dorroza.State;
using Dorroza.State.AdvanceOrders;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Dialogs.Sys;

/// <summary>
/// Implements IDisposable so that Dispose can detach the three event handlers; otherwise the
/// services would keep calling LoadDataAsync on a component that has been discarded.
/// </summary>
public class OrdersContainer : ComponentBase, IDisposable
{
    /// <summary>
    /// Replaced by the rendered table instance through the reference capture in RenderTable.
    /// </summary>
    private KonTable<RowModel> _table = new();
    /// <summary>
    /// Holds the sequence built by LoadDataAsync; it starts empty, so renders before the first load
    /// show no rows. OrderByDescending is deferred, so every enumeration (each Count() or table
    /// pass) sorts again.
    /// </summary>
    private IEnumerable<RowModel> _viewModel = new List<RowModel>();
    private string _search = "";
    private bool _loading;
    /// <summary>
    /// Zero means no destination filter. Orders without a destination number also map to 0, and
    /// advance-order rows keep 0.
    /// </summary>
    private int _destination;

    [Inject] private IOrderingService OrderingService { get; set; } = null!;
    [Inject] private IStateAggregator StateAggregator { get; set; } = null!;
    [Inject] private IOrderDetailsDialogProvider OrderDetailsDialogProvider { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private ISettingsService SettingsService { get; set; } = null!;
    [Inject] private IDestinationResolver DestinationResolver { get; set; } = null!;
    [Inject] private IState State { get; set; } = null!;

    /// <summary>
    /// Sequence numbers are fixed constants so Blazor's diff can match frames between renders. Each
    /// nested RenderFragment has its own builder, which is why inner fragments start again at 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 0);
        builder.AddComponentParameter(2, "Outlined", true);
        builder.AddComponentParameter(3, "Class", "px-4");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderTable);
        builder.CloseComponent();
    }

    private void RenderTable(RenderTreeBuilder builder)
    {
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "style", "height: 540px;");

        builder.OpenComponent<KonTable<RowModel>>(7);
        builder.AddComponentParameter(8, "Items", _viewModel);
        // The filter is a delegate rather than a value, so the table always sees the current
        // search and destination when it calls it.
        builder.AddComponentParameter(9, "Filter", (Func<RowModel, bool>)FilterFunc1);
        builder.AddComponentParameter(10, "Loading", _loading);
        builder.AddComponentParameter(11, "NoRecordsText", Resources.NoOrdersFound);
        builder.AddComponentParameter(12, "Hover", true);
        builder.AddComponentParameter(13, "ToolBarContent", (RenderFragment)RenderToolBar);
        builder.AddComponentParameter(22, "HeaderContent", (RenderFragment)RenderHeader);
        builder.AddComponentParameter(60, "NoRecordsContent", (RenderFragment)RenderNoRecords);
        // Builds a fresh fragment for each row that closes over that row, so click handlers and
        // cells refer to the correct item.
        builder.AddComponentParameter(67, "RowTemplate", (RenderFragment<RowModel>)(row => rowBuilder => RenderRow(rowBuilder, row)));
        builder.AddComponentReferenceCapture(117, value => _table = (KonTable<RowModel>)value);
        builder.CloseComponent();

        builder.CloseElement();
    }

    private void RenderToolBar(RenderTreeBuilder builder)
    {
        // This style element applies to the whole document while the component is rendered. It
        // sets the left and right padding of every .mud-toolbar-gutters element to zero, so the
        // search control lines up with the table edges.
        builder.AddMarkupContent(14, "<style>\n    .mud-toolbar-gutters {\n        padding-left: 0px !important;\n        padding-right: 0px !important;\n    }\n</style>\n");

        builder.OpenComponent<TableSearch>(15);
        builder.AddComponentParameter(16, "Search", _search);
        builder.AddComponentParameter(17, "SearchChanged", EventCallback.Factory.Create<string>(this, OnSearchChanged));
        builder.AddComponentParameter(18, "Destination", _destination);
        builder.AddComponentParameter(19, "DestinationChanged", EventCallback.Factory.Create<int>(this, OnDestinationChanged));
        // Shows the total row count next to the filtered count from GetFilteredItemsCount.
        builder.AddComponentParameter(20, "ItemCount", _viewModel.Count());
        builder.AddComponentParameter(21, "FilteredItemCount", GetFilteredItemsCount());
        builder.CloseComponent();
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        // AddSortableHeader uses sequence, sequence+1 and sequence+2, so these starting values
        // must stay at least three apart.
        AddSortableHeader(builder, 23, "padding-left: 0px;", x => x.Name, null, Resources.Order);
        AddSortableHeader(builder, 31, "text-align: center; width: 100px;", x => x.Items, null, Resources.Items);
        // Starts sorted descending by Created, which matches the order LoadDataAsync already
        // produces.
        AddSortableHeader(builder, 39, "width: 120px;", x => x.Created, SortDirection.Descending, Resources.Created);
        // The ! only silences the nullable warning; rows without a requested time still give a
        // null sort key.
        AddSortableHeader(builder, 48, "width: 120px;", x => x.Requested!, null, Resources.Requested);

        builder.OpenComponent<MudTh>(56);
        builder.AddComponentParameter(57, "Style", "width: 120px;");
        builder.AddAttribute(58, "ChildContent", (RenderFragment)(th => th.AddContent(0, Resources.Status)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Adds InitialDirection only when a direction is passed, so the other columns keep the sort
    /// label's default.
    /// </summary>
    private static void AddSortableHeader(RenderTreeBuilder builder, int sequence, string style, Func<RowModel, object> sortBy, SortDirection? initialDirection, string title)
    {
        builder.OpenComponent<MudTh>(sequence);
        builder.AddComponentParameter(sequence + 1, "Style", style);
        builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(th =>
        {
            th.OpenComponent<MudTableSortLabel<RowModel>>(0);
            th.AddComponentParameter(1, "SortBy", sortBy);
            if (initialDirection.HasValue)
            {
                th.AddComponentParameter(2, "InitialDirection", initialDirection.Value);
            }
            th.AddAttribute(3, "ChildContent", (RenderFragment)(label => label.AddContent(0, title)));
            th.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderNoRecords(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudAlert>(61);
        builder.AddComponentParameter(62, "Severity", Severity.Info);
        builder.AddComponentParameter(63, "Class", "ma-8");
        builder.AddComponentParameter(64, "ContentAlignment", HorizontalAlignment.Center);
        builder.AddAttribute(65, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, Resources.NoOrdersFound)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Emits five cells in the same order as the five header columns from RenderHeader; if either
    /// side changes, the other must change too.
    /// </summary>
    private void RenderRow(RenderTreeBuilder builder, RowModel row)
    {
        builder.OpenComponent<MudTd>(68);
        builder.AddComponentParameter(69, "Style", "vertical-align: top;");
        builder.AddAttribute(70, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<KonStack>(0);
            cell.AddAttribute(1, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudText>(0);
                stack.AddComponentParameter(1, "Typo", Typo.body2);
                stack.AddAttribute(2, "ChildContent", (RenderFragment)(text =>
                {
                    text.OpenComponent<MudLink>(0);
                    // Opening goes through OpenOrder, which picks the dialog from the row's
                    // source.
                    text.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenOrder(row)));
                    text.AddAttribute(2, "ChildContent", (RenderFragment)(link => RenderOrderName(link, row)));
                    text.CloseComponent();
                }));
                stack.CloseComponent();

                stack.OpenComponent<MudText>(3);
                stack.AddComponentParameter(4, "Typo", Typo.button);
                stack.AddAttribute(5, "ChildContent", (RenderFragment)(text =>
                {
                    text.OpenComponent<MudHighlighter>(0);
                    text.AddComponentParameter(1, "Text", row.DestinationName);
                    // Highlights the part of the destination name that matches the current search
                    // text.
                    text.AddComponentParameter(2, "HighlightedText", _search);
                    text.CloseComponent();
                }));
                stack.CloseComponent();
            }));
            cell.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(91);
        builder.AddComponentParameter(92, "Style", "padding-right: 0px; text-align: center; vertical-align: top;");
        // Items is a preformatted string from FormatCount, so a zero count shows as "-".
        builder.AddAttribute(93, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, row.Items)));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(96);
        builder.AddComponentParameter(97, "Style", "vertical-align: top;");
        builder.AddAttribute(98, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<DateTimeDisplay>(0);
            // Cast to nullable so that both date cells pass a value of the same type.
            cell.AddComponentParameter(1, "Value", (DateTimeOffset?)row.Created);
            cell.AddComponentParameter(2, "MultiLine", true);
            cell.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(103);
        builder.AddComponentParameter(104, "Style", "vertical-align: top;");
        builder.AddAttribute(105, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<DateTimeDisplay>(0);
            cell.AddComponentParameter(1, "Value", row.Requested);
            cell.AddComponentParameter(2, "MultiLine", true);
            cell.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(110);
        builder.AddComponentParameter(111, "Style", "vertical-align: top;");
        builder.AddAttribute(112, "ChildContent", (RenderFragment)(cell => RenderStatus(cell, row)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Regular orders render the OrderName component by Id, with search highlighting. Advance
    /// orders show their plain name without highlighting. A row with neither set renders nothing.
    /// </summary>
    private void RenderOrderName(RenderTreeBuilder builder, RowModel row)
    {
        if (row.Order != null)
        {
            builder.OpenComponent<OrderName>(0);
            builder.AddComponentParameter(1, "Order", row.Order.Id);
            builder.AddComponentParameter(2, "HighlightedText", _search);
            builder.CloseComponent();
        }
        else if (row.AdvanceOrder != null)
        {
            builder.AddContent(3, row.Name);
        }
    }

    /// <summary>
    /// Chooses the status chip by row source, the same way RenderOrderName does.
    /// </summary>
    private static void RenderStatus(RenderTreeBuilder builder, RowModel row)
    {
        if (row.Order != null)
        {
            builder.OpenComponent<OrderStatusChip>(0);
            builder.AddComponentParameter(1, "Order", row.Order);
            builder.CloseComponent();
        }
        else if (row.AdvanceOrder != null)
        {
            builder.OpenComponent<AdvanceOrderStatusChip>(2);
            builder.AddComponentParameter(3, "Status", row.AdvanceOrder.Status);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Blazor runs OnInitialized before OnInitializedAsync, so the handlers are already attached
    /// when the first load starts.
    /// </summary>
    protected override void OnInitialized()
    {
        State.OrderListChanged += OnOrderListChanged;
        StateAggregator.OffsetChanged += OnOffsetChanged;
        OrderingService.AdvanceOrdersChanged += OnAdvanceOrdersChanged;
    }

    public void Dispose()
    {
        State.OrderListChanged -= OnOrderListChanged;
        StateAggregator.OffsetChanged -= OnOffsetChanged;
        OrderingService.AdvanceOrdersChanged -= OnAdvanceOrdersChanged;
    }

    /// <summary>
    /// First load. Later loads come only from the three change handlers.
    /// </summary>
    protected override async Task OnInitializedAsync() => await LoadDataAsync();

    /// <summary>
    /// The event arguments are ignored and the whole list is rebuilt. InvokeAsync moves the reload
    /// onto the renderer's context, and the returned task is not awaited.
    /// </summary>
    private void OnOrderListChanged(CollectionChangeType changeType, IOrder order) => InvokeAsync(LoadDataAsync);
    private void OnAdvanceOrdersChanged() => InvokeAsync(LoadDataAsync);
    private void OnOffsetChanged(object? sender, DateTimeOffset timestamp) => InvokeAsync(LoadDataAsync);

    private bool FilterFunc1(RowModel row) => FilterFunc(row, _search, _destination);

    /// <summary>
    /// Checks the destination before the text. For example, with destination 3 and search "ab", a
    /// row with DestinationNumber 5 is rejected straight away, while a row with destination 3 and
    /// Phone "555-ab1" passes. Name, DestinationName and Phone match on substrings; SourceId and
    /// the Id's default GUID text match only as a whole value. Every comparison ignores case.
    /// </summary>
    private bool FilterFunc(RowModel row, string searchString, int destination)
    {
        // Fast path when neither filter is set. A whitespace-only search counts as empty.
        if (string.IsNullOrWhiteSpace(searchString) && destination == 0)
        {
            return true;
        }

        if (destination != 0 && row.DestinationNumber != destination)
        {
            return false;
        }

        if (string.IsNullOrWhiteSpace(searchString))
        {
            return true;
        }

        if (row.Name.Contains(searchString, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        if (row.DestinationName.Contains(searchString, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        if (row.Phone.Contains(searchString, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        if (row.SourceId.Equals(searchString, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        if (row.Id.ToString().Equals(searchString, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        return false;
    }

    private void OnDestinationChanged(int value)
    {
        _destination = value;
        StateHasChanged();
    }

    private void OnSearchChanged(string value)
    {
        _search = value;
        StateHasChanged();
    }

    /// <summary>
    /// A whitespace-only search skips the shortcut here because IsNullOrEmpty is false, but
    /// FilterFunc still treats it as empty, so the count comes out the same.
    /// </summary>
    private int GetFilteredItemsCount()
    {
        if (_table == null)
        {
            return _viewModel.Count();
        }

        if (string.IsNullOrEmpty(_search) && _destination == 0)
        {
            return _viewModel.Count();
        }

        return _viewModel.Count(FilterFunc1);
    }

    /// <summary>
    /// Uses "n0" with the current culture's group separator, so 1234 becomes "1,234" under en-US
    /// and 0 becomes "-".
    /// </summary>
    private string FormatCount(int count)
    {
        if (count == 0)
        {
            return "-";
        }

        return count.ToString("n0");
    }

    /// <summary>
    /// Sets _loading and renders first so the table shows its loading state, then reads both
    /// sources synchronously and renders again.
    /// </summary>
    private async Task LoadDataAsync()
    {
        _loading = true;
        await InvokeAsync(StateHasChanged);

        // Regular orders: a missing destination number maps to 0, the resolver receives both
        // number and name to build the displayed name, and items marked Ignored are left out of
        // the count.
        var orderRowModels = State
        .GetOrders()
        .Select(i => new RowModel
        {
            Order = i,
            Id = i.Id,
            Name = i.Name,
            DestinationName = DestinationResolver.GetName(i.DestinationNumber, i.DestinationName),
            DestinationNumber = i.DestinationNumber ?? 0,
            Created = i.Created,
            Requested = i.RequestedFinishTime,
            Phone = i.Phone ?? "",
            SourceId = i.SourceId ?? "",
            Items = FormatCount(i.Items.Where(i => !i.Ignored).Count())
        })
        .ToList();

        // Advance orders: canceled ones are left out, and Created comes from ReceivedTime. The
        // destination fields keep their defaults, so any nonzero destination filter hides these
        // rows.
        var advanceRowModels = OrderingService
        .GetAdvanceOrders()
        .Where(i => i.Status != AdvanceOrderStatus.Canceled)
        .Select(i => new RowModel
        {
            AdvanceOrder = i,
            Id = i.Id,
            Name = i.Name,
            Created = i.ReceivedTime,
            Requested = i.RequestedTime,
            Phone = i.Phone ?? "",
            SourceId = i.SourceId ?? "",
            Items = FormatCount(i.Items.Count)
        })
        .ToList();

        // Merges both lists newest first by Created.
        _viewModel = orderRowModels
        .Concat(advanceRowModels)
        .OrderByDescending(i => i.Created);
        _loading = false;

        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Uses the Order reference to choose the path. Regular orders open through the details
    /// provider by Id; advance orders are passed as the dialog's Order parameter, with a null title
    /// and the blurred options.
    /// </summary>
    private async Task OpenOrder(RowModel row)
    {
        if (row.Order != null)
        {
            await OrderDetailsDialogProvider.OpenAsync(row.Id);
        }
        else
        {
            var parameters = new DialogParameters { [nameof(AdvanceOrderDetailsDialog.Order)] = row.AdvanceOrder };
            await DialogService.ShowAsync<AdvanceOrderDetailsDialog>(null, parameters, DialogConstants.OptionsBlurred);
        }
    }

    /// <summary>
    /// One row shape shared by both sources. LoadDataAsync sets exactly one of Order or
    /// AdvanceOrder, and the rendering and opening code branch on which one is non-null.
    /// </summary>
    private class RowModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; } = "";
        public string DestinationName { get; set; } = "";
        public int DestinationNumber { get; set; }
        public DateTimeOffset Created { get; set; }
        public DateTimeOffset? Requested { get; set; }
        public string Phone { get; set; } = "";
        public string SourceId { get; set; } = "";
        public string Items { get; set; } = "";
        public AdvanceOrder? AdvanceOrder { get; set; }
        public IOrder? Order { get; set; }
    }
}
#pragma warning restore 1591
