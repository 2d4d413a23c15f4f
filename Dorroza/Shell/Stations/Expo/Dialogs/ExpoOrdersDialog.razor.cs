/*
 * Shows an expo station's orders in a dialog table, either the pending orders or the finished
 * ones, taken from the station's queue. The render tree is built by hand: a title bar with a close
 * button, a toolbar for search and destination filters, sortable headers, and one row per order
 * with action buttons. OnInitialized subscribes to three queue events, and each one reloads the
 * whole list on the renderer's dispatcher; Dispose removes the same three handlers. Each load
 * copies the queue's orders into RowModel snapshots, and the table filters those rows using the
 * current search text and destination. Row actions send release or recall requests to the state
 * service, or print through the printing service.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Components.Display;
using Dorroza.Shell.Providers;
using Dorroza.Shell.Resolvers;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Expo.Services;
using Dorroza.Shell.Utilities;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Stations.Expo.Dialogs;

/// <summary>
/// Dialog component whose markup is emitted in code, so the sequence numbers in each builder method
/// must stay fixed and unique within their own method or region for Blazor's diffing to match
/// frames across renders.
/// </summary>
public class ExpoOrdersDialog : ComponentBase, IDisposable
{
    /// <summary>
    /// SVG path markup constants, passed as-is to the icon parameters of the close button,
    /// cancelled chip, recall button and print button.
    /// </summary>
    private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";
    private const string CancelledIcon = "<path d=\"M-618-1464H782v3600H-618zM0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.5 2 2 6.5 2 12s4.5 10 10 10 10-4.5 10-10S17.5 2 12 2zM4 12c0-4.4 3.6-8 8-8 1.8 0 3.5.6 4.9 1.7L5.7 16.9C4.6 15.5 4 13.8 4 12zm8 8c-1.8 0-3.5-.6-4.9-1.7L18.3 7.1C19.4 8.5 20 10.2 20 12c0 4.4-3.6 8-8 8z\"/>";
    private const string RecallIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M12.5 8c-2.65 0-5.05.99-6.9 2.6L2 7v9h9l-3.62-3.62c1.39-1.16 3.16-1.88 5.12-1.88 3.54 0 6.55 2.31 7.6 5.5l2.37-.78C21.08 11.03 17.15 8 12.5 8z\"/>";
    private const string PrintIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 8h-1V3H6v5H5c-1.66 0-3 1.34-3 3v6h4v4h12v-4h4v-6c0-1.66-1.34-3-3-3zM8 5h8v3H8V5zm8 12v2H8v-4h8v2zm2-2v-2H6v2H4v-4c0-.55.45-1 1-1h14c.55 0 1 .45 1 1v4h-2z\"/><circle cx=\"18\" cy=\"11.5\" r=\"1\"/>";

    [Inject]
    private IDialogUtility DialogUtility
    { get; set; } = null!;

    [Inject]
    private IOrderFormatter OrderFormatter
    { get; set; } = null!;

    [Inject]
    private IOrderDetailsDialogProvider OrderDetailsDialogProvider
    { get; set; } = null!;

    [Inject]
    private IDestinationResolver DestinationResolver
    { get; set; } = null!;

    [Inject]
    private IPrintingService PrintingService
    { get; set; } = null!;

    [Inject]
    private IStateService StateService
    { get; set; } = null!;

    [Inject]
    private IState State
    { get; set; } = null!;

    [Inject]
    private ICurrentExpoStation CurrentExpoStation
    { get; set; } = null!;

    /// <summary>
    /// Subscribing here, before the first OnParametersSetAsync load, means queue changes made
    /// during or after that load still trigger a reload.
    /// </summary>
    protected override void OnInitialized()
    {
        CurrentExpoStation.Queue.OrderReleased += OnOrderReleased;
        CurrentExpoStation.Queue.OrderStatusChanged += OrderStatusChanged;
        CurrentExpoStation.Queue.QueueChanged += QueueChanged;

        // The title is chosen once from Mode at initialisation; a later change to Mode does not
        // update it here.
        if (Mode == DisplayMode.Pending)
        {
            _title = Resources.PendingOrders;
        }
        else
        {
            _title = Resources.FinishedOrders;
        }
    }

    /// <summary>
    /// Starts as an unrendered instance so it is not null before the first render, is replaced by
    /// the reference capture when the table renders, and is set to null in Dispose.
    /// </summary>
    private KonTable<RowModel> _table = new();

    // Backing field for the visible rows
    private List<RowModel> _items = [];

    /// <summary>
    /// An empty search and a destination of 0 together mean no filter is active, which FilterFunc,
    /// NoRecordsText and GetFilteredItemsCount all test for.
    /// </summary>
    private string _search = "";
    private int _destination = 0;
    /// <summary>
    /// Guards the swap of the _items reference in LoadItemsAsync, since reloads can be started from
    /// several queue events.
    /// </summary>
    private readonly object _itemsLock = new();

    // State
    private string _title = null!;
    /// <summary>
    /// Passed to the table's Loading parameter so it shows its progress state while LoadItemsAsync
    /// builds the rows.
    /// </summary>
    private bool _loading = false;

    /// <summary>
    /// Wraps all content in a MudDialog whose style comes from the dialog utility; the content
    /// itself is built by BuildDialogContent.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Style", DialogUtility.GetQueueItemDialogStyle());
        builder.AddAttribute(2, "DialogContent", (RenderFragment)BuildDialogContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Lays out a vertical stack with the title bar row on top and the table below, spaced apart
    /// and with the last item stretched.
    /// </summary>
    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Style", "height: 100%;");
        builder.AddComponentParameter(2, "Justify", (Justify?)Justify.SpaceBetween);
        builder.AddComponentParameter(3, "StretchItems", (StretchItems?)StretchItems.End);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<KonStack>(5);
            stack.AddComponentParameter(6, "Row", true);
            stack.AddComponentParameter(7, "Style", "width: 100%");
            stack.AddComponentParameter(8, "AlignItems", (AlignItems?)AlignItems.Center);
            stack.AddComponentParameter(9, "Justify", (Justify?)Justify.SpaceBetween);
            stack.AddComponentParameter(10, "Class", "mb-4");
            stack.AddAttribute(11, "ChildContent", (RenderFragment)BuildTitleBar);
            stack.CloseComponent();

            stack.OpenElement(12, "div");
            stack.OpenComponent<KonTable<RowModel>>(13);
            // Passes the current list reference; LoadItemsAsync replaces the list instead of
            // changing it, so the table gets the new list on the next render.
            stack.AddComponentParameter(14, "Items", _items);
            stack.AddComponentParameter(15, "RowStyleFunc", new Func<RowModel, int, string>(RowStyleFunc));
            // FilterFunc1 reads _search and _destination at call time, so a re-render after either
            // changes is enough to refilter the rows.
            stack.AddComponentParameter(16, "Filter", new Func<RowModel, bool>(FilterFunc1));
            stack.AddComponentParameter(17, "Loading", _loading);
            stack.AddComponentParameter(18, "NoRecordsText", NoRecordsText());
            stack.AddAttribute(19, "ToolBarContent", (RenderFragment)BuildToolBar);
            stack.AddAttribute(20, "HeaderContent", (RenderFragment)BuildHeader);
            stack.AddAttribute(21, "RowTemplate", (RenderFragment<RowModel>)(row => rowBuilder => BuildRow(rowBuilder, row)));
            // Keeps the rendered table instance in _table; GetFilteredItemsCount checks it for
            // null.
            stack.AddComponentReferenceCapture(22, value => _table = (KonTable<RowModel>)value);
            stack.CloseComponent();
            stack.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the bold title on the left and a close button on the right; the button calls Close,
    /// which cancels every dialog in the cascading instance.
    /// </summary>
    private void BuildTitleBar(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", Typo.h6);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(text =>
        {
            text.OpenElement(3, "b");
            text.AddContent(4, _title);
            text.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<DialogActionButton>(5);
        builder.AddComponentParameter(6, "StartIcon", CloseIcon);
        builder.AddComponentParameter(7, "Color", Color.Dark);
        builder.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create(this, Close));
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(button => button.AddContent(10, Resources.Close)));
        builder.CloseComponent();
    }

    private void BuildToolBar(RenderTreeBuilder builder)
    {
        // Removes the left and right gutter padding from the table toolbar so the search controls
        // line up with the table edges.
        builder.AddMarkupContent(0, "<style>\n    .mud-toolbar-gutters {\n    padding-left: 0px !important;\n    padding-right: 0px !important;\n    }\n</style>");

        builder.OpenComponent<TableSearch>(1);
        builder.AddComponentParameter(2, "Search", _search);
        builder.AddComponentParameter(3, "SearchChanged", EventCallback.Factory.Create<string>(this, OnSearchChanged));
        builder.AddComponentParameter(4, "Destination", _destination);
        builder.AddComponentParameter(5, "DestinationChanged", EventCallback.Factory.Create<int>(this, OnDestinationChanged));
        // The toolbar gets both the total row count and the filtered count, so it can show how
        // many of all rows match.
        builder.AddComponentParameter(6, "ItemCount", _items.Count);
        builder.AddComponentParameter(7, "FilteredItemCount", GetFilteredItemsCount());
        builder.CloseComponent();
    }

    /// <summary>
    /// Column order here must match the cell order in BuildRow: order name, destination, item
    /// count, release or finish time, then an unlabelled actions column.
    /// </summary>
    private void BuildHeader(RenderTreeBuilder builder)
    {
        AddSortHeader(builder, 0, null, x => x.Name, Resources.Order);
        AddSortHeader(builder, 1, "width: 120px;", x => x.DestinationName, Resources.Destination);
        AddSortHeader(builder, 2, "text-align: center; width: 100px;", x => x.ItemCount, Resources.Items);

        // Pending mode sorts by release time ascending (earliest release first), Finished mode by
        // finish time descending (most recently finished first); the two branches use different
        // sequence numbers so switching modes renders a new header instead of reusing the other
        // one.
        if (Mode == DisplayMode.Pending)
        {
            AddSortHeader(builder, 3, "width: 120px;", x => x.Releases, Resources.Releases, SortDirection.Ascending);
        }
        else
        {
            AddSortHeader(builder, 4, "width: 120px;", x => x.Finished, Resources.Finished, SortDirection.Descending);
        }

        builder.OpenComponent<MudTh>(5);
        builder.AddComponentParameter(6, "Style", "text-align: center; width: 200px;");
        builder.CloseComponent();
    }

    /// <summary>
    /// OpenRegion gives each call its own sequence space, so the fixed inner numbers 0 to 7 do not
    /// collide between the several headers built by this method; style and initial direction are
    /// only set when given.
    /// </summary>
    private static void AddSortHeader(RenderTreeBuilder builder, int sequence, string? style, Func<RowModel, object> sortBy, string text, SortDirection? initialDirection = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTh>(0);
        if (style is not null)
        {
            builder.AddComponentParameter(1, "Style", style);
        }
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(th =>
        {
            th.OpenComponent<MudTableSortLabel<RowModel>>(3);
            if (initialDirection.HasValue)
            {
                th.AddComponentParameter(4, "InitialDirection", initialDirection.Value);
            }
            th.AddComponentParameter(5, "SortBy", sortBy);
            th.AddAttribute(6, "ChildContent", (RenderFragment)(label => label.AddContent(7, text)));
            th.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Emits five cells per row in the same order as BuildHeader; each cell's content is built in a
    /// nested fragment that captures this row's model.
    /// </summary>
    private void BuildRow(RenderTreeBuilder builder, RowModel context)
    {
        // Order name
        builder.OpenComponent<MudTd>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(td =>
        {
            td.OpenComponent<MudLink>(2);
            // Opens the order details dialog for the underlying order id, which is not the expo
            // order id kept in RowModel.Id.
            td.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OrderDetailsDialogProvider.OpenAsync(context.ExpoOrder.Order.Id)));
            td.AddComponentParameter(4, "Typo", Typo.body1);
            td.AddAttribute(5, "ChildContent", (RenderFragment)(link =>
            {
                link.OpenComponent<MudText>(6);
                link.AddComponentParameter(7, "Typo", Typo.body2);
                link.AddAttribute(8, "ChildContent", (RenderFragment)(text =>
                {
                    text.OpenElement(9, "b");
                    text.OpenComponent<OrderName>(10);
                    text.AddComponentParameter(11, "Order", context.ExpoOrder.Order.Id);
                    // Highlights any occurrence of the current search text in the order name,
                    // matching how FilterFunc searches names.
                    text.AddComponentParameter(12, "HighlightedText", _search);
                    text.AddComponentParameter(13, "PredictionIcon", true);
                    text.CloseComponent();
                    text.CloseElement();
                }));
                link.CloseComponent();
            }));
            td.CloseComponent();
        }));
        builder.CloseComponent();

        // Destination and requested time
        builder.OpenComponent<MudTd>(14);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(td =>
        {
            td.OpenComponent<MudStack>(16);
            td.AddComponentParameter(17, "Spacing", 0);
            td.AddAttribute(18, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudHighlighter>(19);
                stack.AddComponentParameter(20, "Text", context.DestinationName);
                stack.AddComponentParameter(21, "HighlightedText", _search);
                stack.CloseComponent();

                // The requested finish time line is only added when the order has one; otherwise
                // the cell shows just the destination name.
                if (context.Requested.HasValue)
                {
                    stack.OpenComponent<MudText>(22);
                    stack.AddComponentParameter(23, "Typo", Typo.caption);
                    stack.AddAttribute(24, "ChildContent", (RenderFragment)(text =>
                    {
                        text.OpenComponent<DateTimeDisplay>(25);
                        text.AddComponentParameter(26, "Value", context.Requested);
                        text.AddComponentParameter(27, "ShowSeconds", false);
                        text.CloseComponent();
                    }));
                    stack.CloseComponent();
                }
            }));
            td.CloseComponent();
        }));
        builder.CloseComponent();

        // Item count
        builder.OpenComponent<MudTd>(28);
        builder.AddComponentParameter(29, "Style", "text-align: center");
        // The n0 format groups thousands with no decimals, so for example 1234 becomes "1,234" in
        // a culture that uses commas.
        builder.AddAttribute(30, "ChildContent", (RenderFragment)(td => td.AddContent(31, context.ItemCount.ToString("n0"))));
        builder.CloseComponent();

        // Release or finish time
        var time = Mode == DisplayMode.Pending ? context.Releases : context.Finished;
        builder.OpenComponent<MudTd>(32);
        builder.AddComponentParameter(33, "Style", "white-space: nowrap;");
        builder.AddAttribute(34, "ChildContent", (RenderFragment)(td =>
        {
            td.OpenComponent<DateTimeDisplay>(35);
            td.AddComponentParameter(36, "Value", (DateTimeOffset?)time);
            td.AddComponentParameter(37, "MultiLine", true);
            td.CloseComponent();
        }));
        builder.CloseComponent();

        // Actions
        builder.OpenComponent<MudTd>(38);
        builder.AddComponentParameter(39, "Style", "text-align: center;");
        builder.AddAttribute(40, "ChildContent", (RenderFragment)(td =>
        {
            td.OpenComponent<MudStack>(41);
            td.AddComponentParameter(42, "Row", true);
            td.AddAttribute(43, "ChildContent", (RenderFragment)(stack => BuildActions(stack, context)));
            td.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// A cancelled row gets only the cancelled chip and returns early; otherwise Pending mode may
    /// add a release button, and Finished mode adds a recall button and, when enabled for the
    /// station, a print button.
    /// </summary>
    private void BuildActions(RenderTreeBuilder builder, RowModel context)
    {
        if (context.Cancelled)
        {
            builder.OpenComponent<KonChip<string>>(0);
            builder.AddComponentParameter(1, "Size", (Size?)Size.Small);
            builder.AddComponentParameter(2, "Class", "pa-4 my-2 rounded-pill");
            builder.AddComponentParameter(3, "Color", (Color?)Color.Dark);
            builder.AddComponentParameter(4, "Icon", CancelledIcon);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(chip => chip.AddContent(6, Resources.Cancelled)));
            builder.CloseComponent();
            return;
        }

        // The release button only appears for a row whose status is Pending and which has not been
        // released; its wait predicate checks whether the live expo order has a started time.
        if (Mode == DisplayMode.Pending && context.Status == Status.Pending && !context.Released)
        {
            builder.OpenComponent<StateActionButton>(7);
            builder.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Release(context.ExpoOrder)));
            builder.AddComponentParameter(9, "WaitForCondition", new Func<bool>(() => context.ExpoOrder.StartedTime.HasValue));
            builder.AddComponentParameter(10, "Variant", Variant.Outlined);
            builder.AddComponentParameter(11, "Color", Color.Warning);
            builder.AddComponentParameter(12, "Size", Size.Large);
            builder.AddComponentParameter(13, "Class", "py-3");
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(button => button.AddContent(15, Resources.Release)));
            builder.CloseComponent();
        }

        // Recall is disabled while the current station is not open; its wait predicate checks
        // whether the live expo order's status is InProgress.
        if (Mode == DisplayMode.Finished)
        {
            builder.OpenComponent<StateActionButton>(16);
            builder.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Recall(context.ExpoOrder)));
            builder.AddComponentParameter(18, "WaitForCondition", new Func<bool>(() => context.ExpoOrder.Status == Status.InProgress));
            builder.AddComponentParameter(19, "Variant", Variant.Filled);
            builder.AddComponentParameter(20, "Color", Color.Default);
            builder.AddComponentParameter(21, "Size", Size.Large);
            builder.AddComponentParameter(22, "Disabled", !CurrentExpoStation.IsOpen);
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(button =>
            {
                button.OpenComponent<MudIcon>(24);
                button.AddComponentParameter(25, "Icon", RecallIcon);
                button.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // The print badge is only built when the station shows printing; both its visibility and
        // the button's disabled state come from whether this order is printable.
        if (Mode == DisplayMode.Finished && PrintingService.StationPrintVisible)
        {
            builder.OpenComponent<PrintBadge>(26);
            builder.AddComponentParameter(27, "Visible", PrintingService.IsPrintable(context.ExpoOrder));
            builder.AddAttribute(28, "ChildContent", (RenderFragment)(badge =>
            {
                badge.OpenComponent<DelayButton>(29);
                // Passes the expo order id so Print can look the order up again in the queue when
                // the button is clicked.
                badge.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => Print(context.Id)));
                badge.AddComponentParameter(31, "Variant", Variant.Filled);
                badge.AddComponentParameter(32, "Color", Color.Default);
                badge.AddComponentParameter(33, "Size", Size.Large);
                badge.AddComponentParameter(34, "Disabled", !PrintingService.IsPrintable(context.ExpoOrder));
                badge.AddAttribute(35, "ChildContent", (RenderFragment)(button =>
                {
                    button.OpenComponent<MudIcon>(36);
                    button.AddComponentParameter(37, "Icon", PrintIcon);
                    button.CloseComponent();
                }));
                badge.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Removes the same three handlers added in OnInitialized, so queue events no longer start
    /// reloads on a disposed component.
    /// </summary>
    public void Dispose()
    {
        _items = null!;
        _table = null!;
        CurrentExpoStation.Queue.OrderReleased -= OnOrderReleased;
        CurrentExpoStation.Queue.OrderStatusChanged -= OrderStatusChanged;
        CurrentExpoStation.Queue.QueueChanged -= QueueChanged;
    }

    /// <summary>
    /// Picks one of four empty-table messages: "no pending" or "no finished" when no filter is
    /// active, and the "no matching" variants when a search or destination is set.
    /// </summary>
    private string NoRecordsText()
    {
        if (string.IsNullOrEmpty(_search) && _destination == 0)
        {
            if (Mode != DisplayMode.Finished)
            {
                return Resources.NoPendingOrders;
            }

            return Resources.NoFinishedOrders;
        }

        if (Mode != DisplayMode.Finished)
        {
            return Resources.NoMatchingPendingOrders;
        }
        return Resources.NoMatchingFinishedOrders;
    }

    /// <summary>
    /// Reloads on every parameter set, including the first, so a change to Mode gets a fresh list
    /// of rows.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        await LoadItemsAsync();
    }

    private void Close()
    {
        MudDialog.CancelAll();
    }

    // Funcs
    private bool FilterFunc1(RowModel row) => FilterFunc(row, _search, _destination);

    /// <summary>
    /// A destination filter is checked first, then the search text is matched against the order
    /// name or destination name, ignoring case. For example, with destination 3 and search "ta", a
    /// row for destination 5 is rejected, and a destination 3 row named "Table 12" passes.
    /// </summary>
    private bool FilterFunc(RowModel row, string searchString, int destination)
    {
        if (string.IsNullOrWhiteSpace(searchString) && destination == 0)
            return true;
        if (destination != 0 && row.DestinationNumber != destination)
            return false;
        if (string.IsNullOrWhiteSpace(searchString))
            return true;
        if (row.Name.Contains(searchString, StringComparison.OrdinalIgnoreCase))
            return true;
        if (row.DestinationName.Contains(searchString, StringComparison.OrdinalIgnoreCase))
            return true;

        return false;
    }

    /// <summary>
    /// Returns an empty style, so rows get no per-row styling.
    /// </summary>
    private string RowStyleFunc(RowModel item, int row) => "";

    // Load whatever data is needed for the table
    private async Task LoadItemsAsync()
    {
        // Show progress indicator
        _loading = true;
        await InvokeAsync(StateHasChanged); // Hack to force the progress circle to update

        List<RowModel> rows;
        if (Mode != DisplayMode.Finished)
        {
            // Pending mode keeps orders that are neither released nor cancelled; Finished mode
            // keeps only orders whose status is Finished.
            rows = CurrentExpoStation.Queue.GetOrders().Where(i => !i.IsReleased && !i.IsCanceled).Select(GetRowModel).ToList();
        }
        else
        {
            _title = Resources.FinishedOrders;
            rows = CurrentExpoStation.Queue.GetOrders().Where(i => i.Status == Status.Finished).Select(GetRowModel).ToList();
        }

        // The rows are built outside the lock, and only the reference swap happens inside it.
        lock (_itemsLock)
        {
            _items = rows;
        }

        // Hide progress indicator and show table
        _loading = false;
        await InvokeAsync(StateHasChanged); // Hack to force the progress circle to update
    }

    // The model to hold row data to show in the table
    private class RowModel
    {
        public Guid Id
        { get; init; }

        public bool Cancelled
        { get; init; }

        public Status Status
        { get; init; }

        public string Name
        { get; init; } = "";

        public int ItemCount
        { get; init; }

        public int DestinationNumber
        { get; set; }

        public string DestinationName
        { get; set; } = "";

        public DateTimeOffset Releases
        { get; init; }

        public DateTimeOffset Finished
        { get; init; }

        public DateTimeOffset? Requested
        { get; init; }

        public IExpoOrder ExpoOrder
        { get; init; }
        public bool Released
        { get; init; }
    }

    /// <summary>
    /// Copies display values from the expo order at load time: the destination number becomes 0
    /// when missing, so such rows drop out whenever a destination filter is set, and a missing
    /// finish time becomes DateTimeOffset.MinValue.
    /// </summary>
    private RowModel GetRowModel(IExpoOrder expoOrder)
    {
        var model = new RowModel()
        {
            Id = expoOrder.Id,
            ExpoOrder = expoOrder,
            Name = OrderFormatter.GetOrderName(expoOrder.Order),
            ItemCount = expoOrder.Items.Count,
            DestinationName = DestinationResolver.GetName(expoOrder.DestinationNumber, expoOrder.DestinationName),
            DestinationNumber = expoOrder.DestinationNumber ?? 0,
            Releases = expoOrder.Order.ExpectedReleaseTime,
            Cancelled = expoOrder.IsCanceled,
            Released = expoOrder.IsReleased,
            Status = expoOrder.Status,
            Requested = expoOrder.Order.RequestedFinishTime,
            Finished = expoOrder.FinishedTime ?? DateTimeOffset.MinValue,
        };

        return model;
    }

    /// <summary>
    /// With no table or no active filter this returns the full count; otherwise it applies the same
    /// filter as the table, so for example 10 rows with 3 matches gives 3.
    /// </summary>
    private int GetFilteredItemsCount()
    {
        if (_table is null)
        {
            return _items.Count();
        }

        if (string.IsNullOrEmpty(_search) && _destination == 0)
        {
            return _items.Count();
        }

        return _items.Count(FilterFunc1);
    }

    /// <summary>
    /// Stores the new destination and re-renders, which makes the table apply FilterFunc1 with the
    /// new value.
    /// </summary>
    private void OnDestinationChanged(int value)
    {
        _destination = value;
        StateHasChanged();
    }

    /// <summary>
    /// Stores the new search text and re-renders, which refilters the rows and updates the
    /// highlighted text.
    /// </summary>
    private void OnSearchChanged(string value)
    {
        _search = value;
        StateHasChanged();
    }

    /// <summary>
    /// Queue events can arrive off the renderer's context, so the reload is marshalled with
    /// InvokeAsync and the returned task is discarded.
    /// </summary>
    private void OnOrderReleased(IExpoOrder expoOrder)
    {
        _ = InvokeAsync(LoadItemsAsync);
    }

    private void OrderStatusChanged(IExpoOrder expoOrder, Status status)
    {
        _ = InvokeAsync(LoadItemsAsync);
    }

    private void QueueChanged(CollectionChangeType change, IExpoOrder expoOrder)
    {
        _ = InvokeAsync(LoadItemsAsync);
    }

    /// <summary>
    /// Looks the order up by id in the queue at click time and hands it to the printing service.
    /// </summary>
    async private Task Print(Guid expoOrderId)
    {
        var order = CurrentExpoStation.Queue.GetOrder(expoOrderId);

        await PrintingService.PrintAsync(order);
    }

    /// <summary>
    /// Builds a recall request from the expo order id, the order id and this station's number,
    /// waits for the state service, then closes this dialog.
    /// </summary>
    async private Task Recall(IExpoOrder expoOrder)
    {
        var expoOrderRequest = new Dorroza.State.Services.ExpoOrder
        {
            Id = expoOrder.Id,
            Order = expoOrder.Order.Id,
            Station = CurrentExpoStation.Settings.Number,
        };

        await StateService.RecallExpoOrderAsync(expoOrderRequest);

        MudDialog.Close();
    }

    /// <summary>
    /// Marks the release as manual; the dialog stays open, and if the queue then raises
    /// OrderReleased, the reload drops this row because released orders are filtered out.
    /// </summary>
    async private Task Release(IExpoOrder expoOrder)
    {
        var request = new ReleaseExpoOrder
        {
            Id = expoOrder.Id,
            Order = expoOrder.Order.Id,
            Station = CurrentExpoStation.Settings.Number,
            Manual = true
        };

        await StateService.ReleaseExpoOrderAsync(request);
    }

    public enum DisplayMode
    {
        Pending, // Show orders that have not been released
        Finished // Show orders that have been through and finished the line
    }

    /// <summary>
    /// Read at initialisation for the title and on every load and render, where it decides which
    /// rows are kept, the sort column, the time shown and the action buttons.
    /// </summary>
    [Parameter]
    public DisplayMode Mode { get; set; } = DisplayMode.Pending;

    // app mud dialog instance
    [CascadingParameter]
    private IMudDialogInstance? MudDialog
    { get; set; }
}
