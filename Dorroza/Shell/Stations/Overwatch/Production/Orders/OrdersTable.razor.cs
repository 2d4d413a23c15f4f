/*
 * Shows the production orders as a scrolling table inside an outlined panel, with a header
 * component and a divider above the rows. Orders are pulled from the overwatch orders provider
 * once each time parameters are set. After that they are pulled through a one-second debouncer
 * whenever the provider raises Changed, followed by an explicit re-render. Two lists take turns:
 * the provider fills the spare one, which is then swapped in as the displayed list. Rows are
 * virtualized, each showing priority, name and destination, item count, released counts, an
 * expected-finish countdown and a predicted-finish chip.
 */
using Dorroza.Settings.Site;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Chips;
using Dorroza.Shell.Components.Display;
using Dorroza.Shell.Providers;
using Dorroza.Shell.Resolvers;
using Dorroza.Shell.Stations.Overwatch.Providers;
using Dorroza.Shell.Utilities;
using Dorroza.State;
using Dorroza.Threading;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using MudBlazor;

namespace Dorroza.Shell.Stations.Overwatch.Production.Orders;

public class OrdersTable : BaseComponent
{
    /// <summary>
    /// This flag is passed to the provider on every refresh. Because OnParametersSetAsync
    /// refreshes, a new value takes effect as soon as parameters are set.
    /// </summary>
    [Parameter]
    public bool ShowReady { get; set; }

    /// <summary>
    /// The height in pixels used for both the loading spinner and the table. It gives Virtualize a
    /// bounded scroll area to measure.
    /// </summary>
    [Parameter]
    public int Height { get; set; }

    /// <summary>
    /// This is the list bound to both the header and the virtualized rows. Each refresh replaces it
    /// by reference instead of editing it in place.
    /// </summary>
    private List<IOrder> Orders = new();

    /// <summary>
    /// The spare list that the provider fills on the next refresh. After each swap it holds the
    /// orders that were displayed before.
    /// </summary>
    private List<IOrder> _pendingOrders = new();

    private IDebouncer _debouncer = default!;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        _debouncer = DebouncerFactory.Create();
        DebounceDelay = 1000;

        OverwatchOrdersProvider.Changed += OnDataChanged;
    }

    protected override async Task OnParametersSetAsync()
    {
        // don't debounce this, since it's needed for initialization to be
        // complete (plus we'd otherwise have to wait a whole second to be displayed)
        RefreshOrders();
    }

    public override void Dispose()
    {
        // Unsubscribing before the debouncer is disposed means no new Changed event can hand work
        // to a debouncer that is already disposed.
        OverwatchOrdersProvider.Changed -= OnDataChanged;

        _debouncer.Dispose();

        base.Dispose();
    }

    private void OnDataChanged()
    {
        // The refresh and the re-render both run inside the debounced callback, so the list swap
        // and the render that shows it happen together. A Changed event on its own never
        // re-renders.
        _debouncer.Debounce(1000, () =>
        {
            RefreshOrders();

            ReRender();
        });
    }

    private void RefreshOrders()
    {
        // The provider writes into the spare list, not the one on screen, so the rows being
        // rendered are never written to during a refresh.
        OverwatchOrdersProvider.PopulateOrders(ShowReady, _pendingOrders);

        // For example, with Orders = A and _pendingOrders = B, B is filled, then Orders becomes B
        // and A becomes the spare for the next refresh. The changed reference means the header and
        // Virtualize receive a different list object.
        var orders = Orders;
        Orders = _pendingOrders;
        _pendingOrders = orders;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Class", "pa-0");
        builder.AddComponentParameter(2, "Elevation", 0);
        builder.AddComponentParameter(3, "Style", "background: var(--mud-palette-surface);");
        builder.AddComponentParameter(4, "Outlined", true);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudStack>(6);
            paper.AddComponentParameter(7, "Spacing", 0);
            paper.AddAttribute(8, "ChildContent", (RenderFragment)BuildContent);
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OrdersHeader>(0);
        // The header gets the same list instance as the rows, so its figures always describe
        // exactly the rows shown.
        builder.AddComponentParameter(1, "Orders", Orders);
        builder.CloseComponent();

        builder.OpenComponent<MudDivider>(2);
        builder.CloseComponent();

        if (Orders == null)
        {
            builder.OpenComponent<MudStack>(3);
            builder.AddComponentParameter(4, "AlignItems", AlignItems.Center);
            builder.AddComponentParameter(5, "Justify", Justify.Center);
            builder.AddComponentParameter(6, "Style", $"height: {Height}px;");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudProgressCircular>(8);
                stack.AddComponentParameter(9, "Indeterminate", true);
                stack.AddComponentParameter(10, "Size", Size.Medium);
                stack.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<MudSimpleTable>(11);
        builder.AddComponentParameter(12, "Dense", true);
        // A fixed header and a fixed pixel height give the table its own scroll area. Virtualize
        // uses that area to work out which rows are visible.
        builder.AddComponentParameter(13, "FixedHeader", true);
        builder.AddComponentParameter(14, "Style", $"height:{Height}px;");
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(table =>
        {
            table.OpenElement(16, "tbody");
            table.OpenComponent<Virtualize<IOrder>>(17);
            table.AddComponentParameter(18, "Items", Orders);
            // Renders five extra rows beyond each end of the visible part, so short scrolls reveal
            // rows that are already built.
            table.AddComponentParameter(19, "OverscanCount", 5);
            // Each order becomes a separate fragment, which is why BuildOrderRow's sequence
            // numbers start from 0 again.
            table.AddAttribute(20, "ChildContent", (RenderFragment<IOrder>)(order => row => BuildOrderRow(row, order)));
            table.CloseComponent();
            table.CloseElement();
        }));
        builder.CloseComponent();
    }

    private void BuildOrderRow(RenderTreeBuilder builder, IOrder order)
    {
        builder.OpenElement(0, "tr");
        builder.AddAttribute(1, "style", "vertical-align: top;");
        // Keying on the order id lets the diff match rows by order instead of position. When
        // orders are added, removed or reordered, each row's child components, such as its
        // countdown, keep their own state.
        builder.SetKey(order.Id);

        builder.OpenElement(2, "td");
        builder.AddAttribute(3, "style", "padding-left: 10px; width: 20px;");
        // The cell is emitted even without a priority, so every row keeps the same six cells in
        // the same columns.
        if (order.Priority.HasValue)
        {
            builder.OpenComponent<MudChip<string>>(4);
            builder.AddComponentParameter(5, "Size", Size.Small);
            builder.AddComponentParameter(6, "Variant", Variant.Filled);
            builder.AddComponentParameter(7, "Style", PriorityFormatter.GetStyle(order.Priority));
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(chip => chip.AddContent(9, order.Priority)));
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.OpenElement(10, "td");
        builder.AddAttribute(11, "style", "padding-left: 4px;");
        builder.OpenComponent<MudStack>(12);
        builder.AddComponentParameter(13, "Spacing", 0);
        builder.AddComponentParameter(14, "Style", "overflow-x: hidden;");
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<MudLink>(16);
            // The lambda captures this row's order, so each link opens its own order's details.
            // Using this component as the receiver makes Blazor re-render it after the call
            // completes.
            stack.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OrderDetailsDialogProvider.OpenAsync(order.Id)));
            stack.AddComponentParameter(18, "Color", Color.Default);
            stack.AddAttribute(19, "ChildContent", (RenderFragment)(link =>
            {
                link.OpenComponent<MudText>(20);
                link.AddComponentParameter(21, "Typo", Typo.body2);
                link.AddAttribute(22, "ChildContent", (RenderFragment)(text =>
                {
                    text.OpenComponent<OrderName>(23);
                    text.AddComponentParameter(24, "Order", order.Id);
                    text.CloseComponent();
                }));
                link.CloseComponent();
            }));
            stack.CloseComponent();

            stack.OpenComponent<MudText>(25);
            stack.AddComponentParameter(26, "Typo", Typo.caption);
            stack.AddAttribute(27, "ChildContent", (RenderFragment)(text =>
                text.AddContent(28, DestinationResolver.GetName(order.DestinationNumber, order.DestinationName))));
            stack.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(29, "td");
        builder.AddAttribute(30, "style", "text-align: center;");
        // Only items that are neither ignored nor expo-only are counted. For example, five items
        // with one ignored and one expo-only show "3".
        builder.AddContent(31, order.Items.Count(i => !i.Ignored && !i.IsExpoOnly).ToString("n0"));
        builder.CloseElement();

        builder.OpenElement(32, "td");
        builder.AddAttribute(33, "style", "text-align: center;");
        // Unreleased orders still get this cell, left empty, so the columns stay aligned.
        if (order.IsReleased)
        {
            builder.OpenComponent<OrderItemCounts>(34);
            builder.AddComponentParameter(35, "Order", order);
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.OpenElement(36, "td");
        builder.AddAttribute(37, "style", "text-align: center; padding-left: 0; padding-right: 0;");
        builder.OpenComponent<MudTooltip>(38);
        builder.AddComponentParameter(39, "Arrow", true);
        builder.AddComponentParameter(40, "Placement", Placement.Top);
        builder.AddComponentParameter(41, "RootClass", "mt-1");
        // The tooltip shows the expected finish time as a date, while the chip beneath counts down
        // to the same ExpectedFinishTime in seconds.
        builder.AddAttribute(42, "TooltipContent", (RenderFragment)(tooltip =>
        {
            tooltip.OpenComponent<MudText>(43);
            tooltip.AddComponentParameter(44, "Typo", Typo.caption);
            tooltip.AddAttribute(45, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(46, Resources.Expected);
                text.AddContent(47, ": ");
            }));
            tooltip.CloseComponent();

            tooltip.OpenComponent<MudText>(48);
            tooltip.AddComponentParameter(49, "Typo", Typo.caption);
            tooltip.AddAttribute(50, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenComponent<DateTimeDisplay>(51);
                text.AddComponentParameter(52, "Value", (DateTimeOffset?)order.ExpectedFinishTime);
                text.CloseComponent();
            }));
            tooltip.CloseComponent();
        }));
        builder.AddAttribute(53, "ChildContent", (RenderFragment)(tooltip =>
        {
            tooltip.OpenComponent<MudChip<string>>(54);
            tooltip.AddComponentParameter(55, "Size", Size.Small);
            tooltip.AddComponentParameter(56, "Variant", Variant.Outlined);
            tooltip.AddComponentParameter(57, "Class", "px-0 ma-0");
            tooltip.AddComponentParameter(58, "Style", "text-align: center; display: inline-flex;");
            tooltip.AddAttribute(59, "ChildContent", (RenderFragment)(chip =>
            {
                chip.OpenComponent<Countdown>(60);
                chip.AddComponentParameter(61, "Format", Countdown.DisplayFormat.Seconds);
                chip.AddComponentParameter(62, "End", order.ExpectedFinishTime);
                chip.CloseComponent();
            }));
            tooltip.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(63, "td");
        builder.AddAttribute(64, "style", "padding-left: 4px; padding-right: 8px; text-align: right;");
        // The predicted-finish chip receives the whole order rather than a single time, so it
        // works out its own value from the order.
        builder.OpenComponent<PredictedFinishChip>(65);
        builder.AddComponentParameter(66, "Order", order);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    [Inject]
    private IDebouncerFactory DebouncerFactory { get; set; } = default!;

    [Inject]
    private IPriorityFormatter PriorityFormatter { get; set; } = default!;

    [Inject]
    private IOrderDetailsDialogProvider OrderDetailsDialogProvider { get; set; } = default!;

    [Inject]
    private IOverwatchOrdersProvider OverwatchOrdersProvider { get; set; } = default!;

    [Inject]
    private IDestinationResolver DestinationResolver { get; set; } = default!;
}
