/*
 * Shows one station's make queue in a dialog as a searchable table of items in one status, chosen
 * by Mode: pending, in progress or finished. OnInitialized gets the queue and builds row models
 * that pair each make item with its order and display destination name. It then subscribes to the
 * queue's events, and each event schedules a debounced reload through GetData, which filters and
 * sorts by mode. The render tree is built by hand, with BuildRow choosing the time column and the
 * action cell from Mode. The search text and destination number are kept in fields and feed the
 * row filter, highlights, counts and the empty-table message.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Components.Chips;
using Dorroza.Shell.Components.Display;
using Dorroza.Shell.Extensions;
using Dorroza.Shell.Handlers;
using Dorroza.Shell.Providers;
using Dorroza.Shell.Resolvers;
using Dorroza.Shell.Utilities;
using Dorroza.State;
using Dorroza.State.Services;
using Dorroza.Threading;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Serilog;
using System.Diagnostics.CodeAnalysis;

namespace Dorroza.Shell.Stations.Make.Dialogs;

public class MakeItemsDialog : BaseComponent
{
    /// <summary>
    /// Selects which item status the dialog lists and which time column and row actions appear; the
    /// values are numbered explicitly, so Finished is 1 and InProgress is 2.
    /// </summary>
    public enum DisplayMode
    {
        Pending = 0,
        Finished = 1,
        InProgress = 2,
    }

    /// <summary>
    /// SVG path markup handed to the close button as its start icon.
    /// </summary>
    private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";
    /// <summary>
    /// SVG path markup handed to the cancelled chip as its icon.
    /// </summary>
    private const string CancelledIcon = "<path d=\"M-618-1464H782v3600H-618zM0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.5 2 2 6.5 2 12s4.5 10 10 10 10-4.5 10-10S17.5 2 12 2zM4 12c0-4.4 3.6-8 8-8 1.8 0 3.5.6 4.9 1.7L5.7 16.9C4.6 15.5 4 13.8 4 12zm8 8c-1.8 0-3.5-.6-4.9-1.7L18.3 7.1C19.4 8.5 20 10.2 20 12c0 4.4-3.6 8-8 8z\"/>";

    [Parameter] public DisplayMode Mode { get; set; }

    [Inject] private IDialogUtility DialogUtility { get; set; }
    [Inject] private IStartMakeItemHandler StartMakeItemHandler { get; set; }
    [Inject] private IDebouncerFactory DebouncerFactory { get; set; }
    [Inject] private IOrderDetailsDialogProvider OrderDetailsDialogProvider { get; set; }
    [Inject] private IMessageDialogService MessageDialogService { get; set; }
    [Inject] private IDestinationResolver DestinationResolver { get; set; }
    [Inject] private IStateService StateService { get; set; }

    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; }
    /// <summary>
    /// Starts as a new instance and is then replaced by the captured table reference after
    /// rendering; Dispose sets it to null, which GetFilteredItemsCount checks.
    /// </summary>
    private KonTable<RowModel> _table = new();
    private IMakeQueue _queue;
    /// <summary>
    /// Replaced as a whole by each debounced reload, but StartAsync removes rows from it in place.
    /// </summary>
    private List<RowModel> _items = [];
    private string _search = "";
    /// <summary>
    /// Destination number filter, where 0 means no destination filter.
    /// </summary>
    private int _destination = 0;
    private IDebouncer _debouncer;

    /// <summary>
    /// One table row: the make item, its order looked up from state, and the display strings
    /// computed once when the row is built so that filtering does not recompute them.
    /// </summary>
    private class RowModel
    {
        public string DestinationName { get; set; } = "";
        public string Modifiers { get; set; } = "";
        public IOrder Order { get; set; }
        public IMakeItem MakeItem { get; set; }
    }

    /// <summary>
    /// Wraps everything in a MudDialog whose style comes from the dialog utility, with the body
    /// supplied as a render fragment.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Style", DialogUtility.GetQueueItemDialogStyle());
        builder.AddComponentParameter(2, "DialogContent", (RenderFragment)BuildDialogContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Stacks the title bar above the table. Each nested fragment gets its own builder, so sequence
    /// numbers only need to be constant for each call site.
    /// </summary>
    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Style", "height: 100%;");
        builder.AddComponentParameter(2, "Justify", Justify.SpaceBetween);
        builder.AddComponentParameter(3, "StretchItems", StretchItems.End);
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<KonStack>(5);
            content.AddComponentParameter(6, "Row", true);
            content.AddComponentParameter(7, "Style", "width: 100%");
            content.AddComponentParameter(8, "AlignItems", AlignItems.Center);
            content.AddComponentParameter(9, "Justify", Justify.SpaceBetween);
            content.AddComponentParameter(10, "Class", "mb-4");
            content.AddComponentParameter(11, "ChildContent", (RenderFragment)BuildTitleBar);
            content.CloseComponent();

            content.OpenElement(12, "div");
            content.OpenComponent<KonTable<RowModel>>(13);
            content.AddComponentParameter(14, "Items", _items);
            content.AddComponentParameter(15, "Class", "mb-4");
            // RowTemplate wraps BuildRow so each row fragment closes over its own RowModel. The
            // reference capture keeps _table pointing at the rendered table.
            content.AddComponentParameter(16, "RowStyleFunc", (Func<RowModel, int, string>)RowStyleFunc);
            content.AddComponentParameter(17, "Filter", (Func<RowModel, bool>)FilterFunc);
            content.AddComponentParameter(18, "NoRecordsText", NoRecordsText());
            content.AddComponentParameter(19, "ToolBarContent", (RenderFragment)BuildToolBar);
            content.AddComponentParameter(20, "HeaderContent", (RenderFragment)BuildHeader);
            content.AddComponentParameter(21, "RowTemplate", (RenderFragment<RowModel>)(row => rowBuilder => BuildRow(rowBuilder, row)));
            content.AddComponentReferenceCapture(22, value => _table = (KonTable<RowModel>)value);
            content.CloseComponent();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Bold mode-dependent title on one side and a close button on the other, laid out by the
    /// parent row stack's SpaceBetween.
    /// </summary>
    private void BuildTitleBar(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", Typo.h6);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(text =>
        {
            text.OpenElement(3, "b");
            text.AddContent(4, Title);
            text.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<DialogActionButton>(5);
        builder.AddComponentParameter(6, "StartIcon", CloseIcon);
        builder.AddComponentParameter(7, "Color", Color.Dark);
        builder.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create(this, Close));
        builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(button => button.AddContent(10, Resources.Close)));
        builder.CloseComponent();
    }

    private void BuildToolBar(RenderTreeBuilder builder)
    {
        // Inline style that removes the toolbar's left and right gutter padding so the search bar
        // lines up with the table edges.
        builder.AddMarkupContent(0, "<style>\n    .mud-toolbar-gutters {\n        padding-left: 0px !important;\n        padding-right: 0px !important;\n    }\n</style>");

        builder.OpenComponent<TableSearch>(1);
        builder.AddComponentParameter(2, "Search", _search);
        builder.AddComponentParameter(3, "SearchChanged", EventCallback.Factory.Create<string>(this, OnSearchChanged));
        builder.AddComponentParameter(4, "Destination", _destination);
        builder.AddComponentParameter(5, "DestinationChanged", EventCallback.Factory.Create<int>(this, OnDestinationChanged));
        // The search component is given both the total count and the filtered count so it can show
        // how many rows the current filter hides.
        builder.AddComponentParameter(6, "ItemCount", _items.Count());
        builder.AddComponentParameter(7, "FilteredItemCount", GetFilteredItemsCount());
        builder.CloseComponent();
    }

    /// <summary>
    /// The header is a nested table whose column widths (150 and 120) match the cells in BuildRow,
    /// so header and rows stay aligned.
    /// </summary>
    private void BuildHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTh>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenElement(2, "table");
            header.AddAttribute(3, "style", "width: 100%;");
            header.OpenElement(4, "tr");

            header.OpenElement(5, "td");
            header.AddContent(6, Resources.Item);
            header.CloseElement();

            header.OpenElement(7, "td");
            header.AddAttribute(8, "style", "width: 150px;");
            header.AddContent(9, Resources.Order);
            header.CloseElement();

            // The time column exists only in the in-progress and finished modes. The two branches
            // use different sequence numbers so the diff can tell which label was rendered.
            if (Mode != DisplayMode.Pending)
            {
                header.OpenElement(10, "td");
                header.AddAttribute(11, "style", "width: 120px;");
                if (Mode == DisplayMode.InProgress)
                {
                    header.AddContent(12, Resources.Started);
                }
                else
                {
                    header.AddContent(13, Resources.Finished);
                }
                header.CloseElement();
            }

            // Matches the rowspan-2 action cell in each row, keeping the action column's width in
            // the header.
            header.AddMarkupContent(14, "<td rowspan=\"2\" style=\"width: 150px;\">&nbsp;</td>");
            header.CloseElement();
            header.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Each row is a nested table. The first line holds the name, the order, the optional time and
    /// a rowspan-2 action cell. The second line holds modifiers and notes, and a third line is
    /// added only for cancelled items.
    /// </summary>
    private void BuildRow(RenderTreeBuilder builder, RowModel row)
    {
        builder.OpenComponent<MudTd>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenElement(2, "table");
            cell.AddAttribute(3, "style", "width: 100%;");

            cell.OpenElement(4, "tr");
            cell.AddAttribute(5, "style", "vertical-align: middle;");

            cell.OpenElement(6, "td");
            cell.OpenComponent<KonStack>(7);
            cell.AddComponentParameter(8, "Row", true);
            cell.AddComponentParameter(9, "AlignItems", AlignItems.Center);
            cell.AddComponentParameter(10, "ChildContent", (RenderFragment)(item => BuildItemName(item, row)));
            cell.CloseComponent();
            cell.CloseElement();

            cell.OpenElement(11, "td");
            cell.AddAttribute(12, "style", "width: 150px;");
            cell.OpenComponent<KonStack>(13);
            cell.AddComponentParameter(14, "ChildContent", (RenderFragment)(order => BuildOrderName(order, row)));
            cell.CloseComponent();
            cell.CloseElement();

            if (Mode != DisplayMode.Pending)
            {
                cell.OpenElement(15, "td");
                cell.AddAttribute(16, "style", "width: 120px; white-space: nowrap; text-align: center;");
                cell.OpenComponent<MudText>(17);
                cell.AddComponentParameter(18, "Typo", Typo.body2);
                // Reads StartedTime.Value, so every item listed in progress must have a start
                // time; .Value throws on a null.
                if (Mode == DisplayMode.InProgress)
                {
                    cell.AddComponentParameter(19, "ChildContent", (RenderFragment)(time =>
                    {
                        time.OpenComponent<Dorroza.Shell.Components.Display.Timer>(20);
                        time.AddComponentParameter(21, "Start", row.MakeItem.StartedTime.Value);
                        time.CloseComponent();
                    }));
                }
                else
                {
                    cell.AddComponentParameter(22, "ChildContent", (RenderFragment)(time =>
                    {
                        time.OpenComponent<DateTimeDisplay>(23);
                        time.AddComponentParameter(24, "Value", row.MakeItem.FinishedTime);
                        time.AddComponentParameter(25, "MultiLine", true);
                        time.CloseComponent();
                    }));
                }
                cell.CloseComponent();
                cell.CloseElement();
            }

            cell.OpenElement(26, "td");
            cell.AddAttribute(27, "rowspan", "2");
            cell.AddAttribute(28, "style", "width: 150px;");
            // The action cell depends on Mode. Pending rows get a Start button, except cancelled
            // items, which get an empty cell. The other two modes delegate to their own action
            // components.
            if (Mode == DisplayMode.Pending)
            {
                if (!row.MakeItem.IsCanceled)
                {
                    cell.OpenComponent<KonButton>(29);
                    cell.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StartAsync(row.MakeItem)));
                    cell.AddComponentParameter(31, "Color", Color.Success);
                    cell.AddComponentParameter(32, "Size", Size.Large);
                    cell.AddComponentParameter(33, "Class", "py-3");
                    // A filled button marks a released item and an outlined one an unreleased
                    // item, matching the released-first ordering in GetData.
                    cell.AddComponentParameter(34, "Variant", row.MakeItem.IsReleased ? Variant.Filled : Variant.Outlined);
                    cell.AddComponentParameter(35, "ChildContent", (RenderFragment)(button => button.AddContent(36, Resources.Start)));
                    cell.CloseComponent();
                }
            }
            else if (Mode == DisplayMode.InProgress)
            {
                cell.OpenComponent<InProgressItemActions>(37);
                cell.AddComponentParameter(38, "MakeItem", row.MakeItem);
                cell.AddComponentParameter(39, "Order", row.Order);
                cell.CloseComponent();
            }
            else
            {
                cell.OpenComponent<FinishedItemActions>(40);
                cell.AddComponentParameter(41, "MakeItem", row.MakeItem);
                cell.AddComponentParameter(42, "Order", row.Order);
                cell.CloseComponent();
            }
            cell.CloseElement();
            cell.CloseElement();

            cell.OpenElement(43, "tr");
            cell.OpenElement(44, "td");
            // The detail line spans three columns underneath the main line.
            cell.AddAttribute(45, "colspan", "3");
            cell.OpenComponent<KonStack>(46);
            cell.AddComponentParameter(47, "ChildContent", (RenderFragment)(details =>
            {
                // Modifiers and notes each appear only when non-empty, so a row with neither has
                // an empty second line.
                if (!string.IsNullOrEmpty(row.Modifiers))
                {
                    BuildDetailLine(details, row.Modifiers);
                }
                if (!string.IsNullOrEmpty(row.MakeItem.OrderItem.Notes))
                {
                    BuildDetailLine(details, row.MakeItem.OrderItem.Notes);
                }
            }));
            cell.CloseComponent();
            cell.CloseElement();
            cell.CloseElement();

            // Cancelled items stay in the list but get a chip line, and in pending mode they have
            // no Start button.
            if (row.MakeItem.IsCanceled)
            {
                cell.OpenElement(48, "tr");
                cell.OpenElement(49, "td");
                cell.AddAttribute(50, "colspan", "3");
                cell.OpenComponent<KonChip<string>>(51);
                cell.AddComponentParameter(52, "Size", Size.Small);
                cell.AddComponentParameter(53, "Class", "pa-4 my-2 rounded-pill");
                cell.AddComponentParameter(54, "Color", Color.Dark);
                cell.AddComponentParameter(55, "Icon", CancelledIcon);
                cell.AddComponentParameter(56, "ChildContent", (RenderFragment)(chip => chip.AddContent(57, Resources.Cancelled)));
                cell.CloseComponent();
                cell.CloseElement();
                cell.CloseElement();
            }

            cell.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Quantity chip followed by the bold item name, with any part matching the current search
    /// highlighted.
    /// </summary>
    private void BuildItemName(RenderTreeBuilder builder, RowModel row)
    {
        builder.OpenComponent<QuantityChip>(0);
        builder.AddComponentParameter(1, "Quantity", row.MakeItem.Quantity);
        builder.AddComponentParameter(2, "Typo", Typo.body2);
        builder.AddComponentParameter(3, "Color", Color.Default);
        builder.AddComponentParameter(4, "Size", Size.Medium);
        builder.AddComponentParameter(5, "Class", "pa-2 ma-0 mr-1");
        builder.CloseComponent();

        builder.OpenComponent<KonStack>(6);
        builder.AddComponentParameter(7, "Row", true);
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(name =>
        {
            name.OpenElement(9, "b");
            name.OpenComponent<MudHighlighter>(10);
            name.AddComponentParameter(11, "Text", row.MakeItem.Name);
            name.AddComponentParameter(12, "HighlightedText", _search);
            name.CloseComponent();
            name.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The order name is a link that opens the order details dialog for this order's id. The
    /// resolved destination name is shown beneath it as a caption.
    /// </summary>
    private void BuildOrderName(RenderTreeBuilder builder, RowModel row)
    {
        builder.OpenComponent<MudLink>(0);
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OrderDetailsDialogProvider.OpenAsync(row.Order.Id)));
        builder.AddComponentParameter(2, "Typo", Typo.body1);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(link =>
        {
            link.OpenComponent<MudText>(4);
            link.AddComponentParameter(5, "Typo", Typo.body2);
            link.AddComponentParameter(6, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenElement(7, "b");
                text.OpenComponent<OrderName>(8);
                text.AddComponentParameter(9, "Order", row.Order.Id);
                text.AddComponentParameter(10, "HighlightedText", _search);
                text.AddComponentParameter(11, "PredictionIcon", true);
                text.CloseComponent();
                text.CloseElement();
            }));
            link.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(12);
        builder.AddComponentParameter(13, "Typo", Typo.caption);
        builder.AddComponentParameter(14, "ChildContent", (RenderFragment)(text => text.AddContent(15, row.DestinationName)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders one modifiers or notes string in smaller text, highlighting the current search term.
    /// </summary>
    private void BuildDetailLine(RenderTreeBuilder builder, string value)
    {
        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(line =>
        {
            line.OpenComponent<MudText>(3);
            line.AddComponentParameter(4, "Typo", Typo.body2);
            line.AddComponentParameter(5, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenElement(6, "span");
                text.AddAttribute(7, "style", "font-size: 85%;");
                text.OpenComponent<MudHighlighter>(8);
                text.AddComponentParameter(9, "Text", value);
                text.AddComponentParameter(10, "HighlightedText", _search);
                text.CloseComponent();
                text.CloseElement();
            }));
            line.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// State and CurrentStation come from the base component. _queue has to be assigned before
    /// GetData, which reads it, and the list is filled before the handlers are attached.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();

        _debouncer = DebouncerFactory.Create();
        _queue = State.GetMakeQueue(CurrentStation.Settings.Number, true);
        _items = GetData();
        _queue.ItemStatusChanged += ItemStatusChanged;
        _queue.ItemReleased += ItemReleased;
        _queue.QueueChanged += QueueChanged;
    }

    /// <summary>
    /// Detaches the three queue handlers attached in OnInitialized so queue events no longer reach
    /// this component, then disposes the debouncer it created.
    /// </summary>
    public override void Dispose()
    {
        _queue.ItemStatusChanged -= ItemStatusChanged;
        _queue.ItemReleased -= ItemReleased;
        _queue.QueueChanged -= QueueChanged;
        _debouncer.Dispose();
        _items = null;
        _table = null;
        base.Dispose();
    }

    /// <summary>
    /// Title for the current mode; any enum value outside the three known ones yields an empty
    /// string.
    /// </summary>
    private string Title
    {
        get
        {
            return Mode switch
            {
                DisplayMode.Pending => Resources.PendingItems,
                DisplayMode.InProgress => Resources.InProgressItems,
                DisplayMode.Finished => Resources.FinishedItems,
                _ => "",
            };
        }
    }

    /// <summary>
    /// Row predicate handed to the table, applying the current search and destination fields.
    /// </summary>
    private bool FilterFunc(RowModel row)
    {
        return FilterFuncCore(row, _search, _destination);
    }

    /// <summary>
    /// Applies the destination filter first, then matches the search against item name, order name,
    /// modifiers and notes, ignoring case. When the search is blank but a destination is set, e.g.
    /// "" with 3, a row for destination 3 passes because Contains("") is true. A whitespace-only
    /// search with a destination set must match that whitespace literally.
    /// </summary>
    private bool FilterFuncCore(RowModel row, string searchString, int destination)
    {
        // Without either filter every row is shown, including a whitespace-only search with no
        // destination.
        if (string.IsNullOrWhiteSpace(searchString) && destination == 0)
        {
            return true;
        }
        if (destination != 0 && row.Order.DestinationNumber != destination)
        {
            return false;
        }
        if (row.MakeItem.Name.Contains(searchString, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        if (row.Order.Name.Contains(searchString, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        if (row.Modifiers.Contains(searchString, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        // Notes may be null, so they are checked before matching; the other fields are searched
        // directly.
        if (row.MakeItem.OrderItem.Notes != null && row.MakeItem.OrderItem.Notes.Contains(searchString, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns an empty string for every row, so no row gets extra styling.
    /// </summary>
    private string RowStyleFunc(RowModel item, int row)
    {
        return "";
    }

    /// <summary>
    /// The table's empty text says "no matching" when a search or destination filter is active, and
    /// plain "no items" otherwise. Unlike FilterFuncCore, a whitespace-only search counts as active
    /// here.
    /// </summary>
    private string NoRecordsText()
    {
        if (!string.IsNullOrEmpty(_search) || _destination != 0)
        {
            return Mode switch
            {
                DisplayMode.Pending => Resources.NoMatchingPendingItems,
                DisplayMode.InProgress => Resources.NoMatchingInProgressItems,
                DisplayMode.Finished => Resources.NoMatchingFinishedItems,
                _ => "",
            };
        }
        return Mode switch
        {
            DisplayMode.Pending => Resources.NoPendingItems,
            DisplayMode.InProgress => Resources.NoInProgressItems,
            DisplayMode.Finished => Resources.NoFinishedItems,
            _ => "",
        };
    }

    [SuppressMessage("Warning", "CA1822: Mark members as static", Justification = "Called using parameter")]
    private void OnDestinationChanged(int value)
    {
        _destination = value;
        StateHasChanged();

    }

    /// <summary>
    /// Stores the search text and re-renders; the same value drives filtering and every
    /// highlighter.
    /// </summary>
    private void OnSearchChanged(string value)
    {
        _search = value;
        StateHasChanged();
    }

    [SuppressMessage("Style", "IDE0046: Convert to conditional expression", Justification = "More readable this way")]
    private int GetFilteredItemsCount()
    {
        if (_table == null)
        {
            return _items.Count();
        }
        else if (string.IsNullOrEmpty(_search) && _destination == 0)
        {
            return _items.Count();
        }
        return _items.Count(x => FilterFunc(x));
    }

    /// <summary>
    /// Collapses bursts of queue events into one reload, passing 2000 as the debounce delay. The
    /// callback rebuilds the list from the queue and then re-renders.
    /// </summary>
    private void RefreshData()
    {
        _debouncer.Debounce(2000, () =>
        {
            _items = GetData();
            ReRender();
        });
    }

    /// <summary>
    /// Builds rows from every queue item, drops those whose order is not found in state, then keeps
    /// only the status matching Mode.
    /// </summary>
    private List<RowModel> GetData()
    {
        var rows = _queue.GetItems()
                .Select(GetRowModel)
                .Where(row => row != null)
                .Select(row => row);

        // For pending items, released items come first, then by release time, then by order rank
        if (Mode == DisplayMode.Pending)
        {
            // OrderBy on !IsReleased puts released items first because false sorts before true.
            // For example, released items from 10:02 and 10:01 come before an unreleased one, in
            // that order, and order rank breaks any remaining ties.
            return rows
                .Where(row => row.MakeItem.Status == Status.Pending)
                .OrderBy(row => !row.MakeItem.IsReleased)
                .ThenBy(row => row.MakeItem.ReleasedTime)
                .ThenBy(row => row.Order.Rank)
                .ToList();
        }
        else if (Mode == DisplayMode.InProgress)
        {
            // In-progress items are listed with the earliest start first.
            return rows.Where(row => row.MakeItem.Status == Status.InProgress)
                .OrderBy(row => row.MakeItem.StartedTime)
                .ToList();
        }
        else
        {
            // Finished items are listed with the most recent finish first.
            return rows
                .Where(row => row.MakeItem.Status == Status.Finished)
                .OrderByDescending(row => row.MakeItem.FinishedTime)
                .ToList();
        }
    }

    /// <summary>
    /// Returns null when the item's order cannot be found in state, and GetData drops those rows.
    /// </summary>
    private RowModel GetRowModel(IMakeItem makeItem)
    {
        var order = State.GetOrder(makeItem.Order);
        if (order == null)
        {
            return null;
        }
        return new RowModel()
        {
            MakeItem = makeItem,
            Modifiers = makeItem.OrderItem.GetModifiersString(),
            Order = order,
            DestinationName = DestinationResolver.GetName(order.DestinationNumber, order.DestinationName)
        };
    }

    /// <summary>
    /// Releasing an item only changes pending rows (their order and button style), so the other
    /// modes ignore it.
    /// </summary>
    private void ItemReleased(IMakeItem makeItem)
    {
        if (Mode == DisplayMode.Pending)
        {
            RefreshData();
        }
    }

    /// <summary>
    /// Only changes to Finished or InProgress trigger a reload; other statuses leave the list as
    /// is. Each reload rebuilds the list for the current mode, so the item moves in or out as
    /// needed.
    /// </summary>
    private void ItemStatusChanged(IMakeItem makeItem, Status status)
    {
        // Just refresh from queue on status change since it will figure out mode and change list appropriately
        if (status == Status.Finished)
        {
            RefreshData();
        }
        else if (status == Status.InProgress)
        {
            RefreshData();
        }
    }

    /// <summary>
    /// Any added or removed item reloads the list, whatever the change type.
    /// </summary>
    private void QueueChanged(CollectionChangeType changeType, IMakeItem makeItem)
    {
        RefreshData();
    }

    /// <summary>
    /// Calls CancelAll on the cascaded dialog instance.
    /// </summary>
    private void Close()
    {
        MudDialog.CancelAll();
    }

    /// <summary>
    /// Removes the item's row locally so it leaves the pending list at once, then passes the item
    /// to the start handler. The status-change event that follows brings in the reloaded list.
    /// </summary>
    private async Task StartAsync(IMakeItem item)
    {
        _items.RemoveAll(x => x.MakeItem.Id == item.Id);
        StartMakeItemHandler.ExecuteAsync(item);
    }
}
