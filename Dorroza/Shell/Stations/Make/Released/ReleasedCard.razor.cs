/*
 * Renders one released make item as a clickable card. The card is a filled button, in success
 * color or dark once the item is canceled. It holds a quantity chip, the order name, a timer
 * running from the release time, and the bold item name. It adds a star badge when the item is
 * highlighted and a cancel icon when the item is canceled. A click goes to ProcessAsync.
 * OnInitialized subscribes to item and order changes and resolves the order once. Dispose removes
 * both subscriptions. The render helpers nest in a chain, each one supplying the ChildContent of
 * the layout stack opened by the helper before it.
 */
using Timer = Dorroza.Shell.Components.Display.Timer;
using DateTimeOffsetExtensions = Dorroza.Shell.Extensions.DateTimeOffsetExtensions;
using System;
using System.Threading.Tasks;
using Dorroza.Components.Device;
using Dorroza.Settings.Site;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Components.Chips;
using Dorroza.Shell.Components.Display;
using MudBlazor;
using Dorroza.State;
using Dorroza.State.Changes;
using Dorroza.Shell.Handlers;
using Dorroza.Shell.Providers;
using Dorroza.Shell.Resolvers;
using Dorroza.Shell.Extensions;
using Dorroza.Shell.Utilities;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Dorroza.Shell.Stations.Make.Released;

public class ReleasedCard : BaseComponent
{
    /// <summary>
    /// Card height in pixels. GetStyle and RenderCardContent both use it, so the button and its
    /// inner stack stay the same height.
    /// </summary>
    private const int _height = 62;

    /// <summary>
    /// SVG path markup passed as the Icon of the highlight badge in RenderCardBody.
    /// </summary>
    private const string HighlightIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 17.27 18.18 21l-1.64-7.03L22 9.24l-7.19-.61L12 2 9.19 8.63 2 9.24l5.46 4.73L5.82 21z\"/>";

    /// <summary>
    /// SVG path markup drawn by a MudIcon at the end of the item row for canceled items.
    /// </summary>
    private const string CanceledIcon = "<path d=\"M-618-1464H782v3600H-618zM0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.5 2 2 6.5 2 12s4.5 10 10 10 10-4.5 10-10S17.5 2 12 2zM4 12c0-4.4 3.6-8 8-8 1.8 0 3.5.6 4.9 1.7L5.7 16.9C4.6 15.5 4 13.8 4 12zm8 8c-1.8 0-3.5-.6-4.9-1.7L18.3 7.1C19.4 8.5 20 10.2 20 12c0 4.4-3.6 8-8 8z\"/>";
    
    [Inject]
    private IOrderChangeNotifier OrderChangeNotifier { get; set; } = default!;

    [Inject]
    private IOrderFormatter OrderFormatter { get; set; } = default!;

    [Inject]
    private IItemFormatResolver ItemFormatResolver { get; set; } = default!;

    [Inject]
    private IStartMakeItemHandler StartMakeItemHandler { get; set; } = default!;

    [Inject]
    private IFinishMakeItemHandler FinishMakeItemHandler { get; set; } = default!;

    /// <summary>
    /// The order this item belongs to, looked up from State in OnInitialized. The order-name header
    /// and the id check in OnOrderUpdated both read it.
    /// </summary>
    private IOrder? _order;
    
    [Parameter]
    public IMakeItem MakeItem { get; set; } = default!;

    /// <summary>
    /// Inserted as-is into the button style, the outer stack style and the badge style, so it must
    /// be a valid CSS width such as "100%" or "240px".
    /// </summary>
    [Parameter]
    public string Width { get; set; } = "100%";

    [Parameter]
    public bool Vertical { get; set; }

    /// <summary>
    /// An item counts as highlighted only while it has not started and the resolver flags its order
    /// item. The resolver's out value is discarded. Once the item starts, the badge disappears on
    /// the next re-render.
    /// </summary>
    private bool Highlight => !MakeItem.IsStarted && ItemFormatResolver.HighlightItem(MakeItem.OrderItem, out _);

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Moves the badge of any element with the highlight-badge class so that its bottom and
        // left edges sit 18px inside the card's top and right edges. This places the star over the
        // top-right corner.
        __builder.AddMarkupContent(0, "<style>\n    .highlight-badge .mud-badge.mud-badge-top.right.mud-badge-overlap {\n    inset: auto auto calc(100% - 18px) calc(100% - 18px);\n    }\n</style>\n\n");

        __builder.OpenComponent<StateActionButton>(1);
        __builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(ProcessAsync)));
        // Reads MakeItem.IsStarted each time it is called, not once at render time, so the button
        // sees the item's live state.
        __builder.AddComponentParameter(3, "WaitForCondition", new Func<bool>(() => MakeItem.IsStarted));
        __builder.AddComponentParameter(4, "Class", "ma-0 pa-0 justify-start mud-elevation-1");
        __builder.AddComponentParameter(5, "Variant", Variant.Filled);
        __builder.AddComponentParameter(6, "DropShadow", true);
        __builder.AddComponentParameter(7, "Size", Size.Large);
        // Style and color are recomputed on every render, so a cancel change that triggers
        // ReRender switches the card to dark.
        __builder.AddComponentParameter(8, "Style", GetStyle());
        __builder.AddComponentParameter(9, "Color", GetColor());
        __builder.AddAttribute(10, "ChildContent", (RenderFragment)RenderCardContent);
        __builder.CloseComponent();
    }

    private void RenderCardContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonStack>(11);
        builder.AddComponentParameter(12, "Style", $"height: {_height}px; width: {Width};");
        builder.AddComponentParameter(13, "AlignItems", AlignItems.Start);
        builder.AddComponentParameter(14, "Justify", Justify.SpaceBetween);
        builder.AddComponentParameter(15, "StretchItems", StretchItems.Start);
        builder.AddAttribute(16, "ChildContent", (RenderFragment)RenderCardBody);
        builder.CloseComponent();
    }

    private void RenderCardBody(RenderTreeBuilder builder)
    {
        // The badge is added only when Highlight is true, so its Visible parameter always receives
        // true here.
        if (Highlight)
        {
            builder.OpenComponent<MudBadge>(17);
            builder.AddComponentParameter(18, "Icon", HighlightIcon);
            builder.AddComponentParameter(19, "Bordered", true);
            builder.AddComponentParameter(20, "Overlap", true);
            builder.AddComponentParameter(21, "Origin", Origin.TopRight);
            builder.AddComponentParameter(22, "Style", "width: " + Width + ";");
            builder.AddComponentParameter(23, "Class", "highlight-badge");
            builder.AddComponentParameter(24, "BadgeClass", "item-highlight-color");
            builder.AddComponentParameter(25, "Visible", Highlight);
            builder.AddAttribute(26, "ChildContent", (RenderFragment)(badge =>
            {
                // The badge wraps only an empty block div, so it overlays the card rather than
                // wrapping the card's content.
                badge.AddMarkupContent(27, "<div style=\"display: block;\"></div>");
            }));
            builder.CloseComponent();
        }

        builder.OpenComponent<KonStack>(28);
        builder.AddComponentParameter(29, "Row", true);
        builder.AddComponentParameter(30, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(31, "Justify", Justify.SpaceBetween);
        builder.AddComponentParameter(32, "StretchItems", StretchItems.Start);
        builder.AddComponentParameter(33, "Class", "pa-2");
        builder.AddComponentParameter(34, "Style", "width: 100%;");
        builder.AddAttribute(35, "ChildContent", (RenderFragment)RenderItemRow);
        builder.CloseComponent();
    }

    private void RenderItemRow(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonStack>(36);
        builder.AddComponentParameter(37, "Row", true);
        builder.AddComponentParameter(38, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(39, "Justify", Justify.FlexStart);
        builder.AddComponentParameter(40, "StretchItems", StretchItems.Start);
        builder.AddComponentParameter(41, "Style", "width: 100%;");
        builder.AddAttribute(42, "ChildContent", (RenderFragment)RenderItemDetails);
        builder.CloseComponent();

        // The cancel icon follows the details stack inside the row stack opened in RenderCardBody.
        // That row uses SpaceBetween, which pushes the icon to the far end.
        if (MakeItem.IsCanceled)
        {
            builder.OpenComponent<MudIcon>(89);
            builder.AddComponentParameter(90, "Icon", CanceledIcon);
            builder.AddComponentParameter(91, "Class", "ml-3");
            builder.CloseComponent();
        }
    }

    private void RenderItemDetails(RenderTreeBuilder builder)
    {
        builder.OpenComponent<QuantityChip>(43);
        builder.AddComponentParameter(44, "Quantity", MakeItem.Quantity);
        builder.AddComponentParameter(45, "Typo", Typo.body2);
        builder.AddComponentParameter(46, "Color", Color.Tertiary);
        builder.AddComponentParameter(47, "Size", Size.Medium);
        builder.AddComponentParameter(48, "Class", "pa-2 ma-0 mx-1");
        builder.CloseComponent();

        builder.AddMarkupContent(49, "\n                ");

        builder.OpenComponent<KonStack>(50);
        builder.AddComponentParameter(51, "Class", "ml-1");
        builder.AddComponentParameter(52, "Style", "width: 100%;");
        builder.AddComponentParameter(53, "AlignItems", AlignItems.Start);
        builder.AddComponentParameter(54, "Justify", Justify.FlexStart);
        builder.AddComponentParameter(55, "StretchItems", StretchItems.Start);
        builder.AddAttribute(56, "ChildContent", (RenderFragment)RenderItemText);
        builder.CloseComponent();
    }

    private void RenderItemText(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonStack>(57);
        builder.AddComponentParameter(58, "Row", true);
        builder.AddComponentParameter(59, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(60, "Justify", Justify.FlexStart);
        builder.AddComponentParameter(61, "StretchItems", StretchItems.Start);
        builder.AddComponentParameter(62, "Style", "width: 100%;");
        builder.AddAttribute(63, "ChildContent", (RenderFragment)RenderItemHeader);
        builder.CloseComponent();

        builder.AddMarkupContent(82, "\n                    ");

        builder.OpenComponent<MudText>(83);
        // nowrap with hidden overflow clips a long item name to a single line instead of letting
        // it grow the fixed-height card.
        builder.AddComponentParameter(84, "Style", "text-align: left; width: 100%; overflow: hidden; white-space: nowrap; display: block;");
        builder.AddComponentParameter(85, "Typo", Typo.body1);
        builder.AddAttribute(86, "ChildContent", (RenderFragment)(name =>
        {
            name.OpenElement(87, "b");
            name.AddContent(88, MakeItem.Name);
            name.CloseElement();
        }));
        builder.CloseComponent();
    }

    private void RenderItemHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(64);
        builder.AddComponentParameter(65, "Typo", Typo.caption);
        builder.AddComponentParameter(66, "Style", "text-align: left; overflow: hidden; white-space: nowrap; font-size: 0.75em;");
        builder.AddAttribute(67, "ChildContent", (RenderFragment)(orderName =>
        {
            orderName.AddContent(68, OrderFormatter.GetOrderName(_order));
        }));
        builder.CloseComponent();

        // Canceled items show no elapsed-time chip.
        if (TimerVisible())
        {
            builder.OpenComponent<MudChip<string>>(69);
            builder.AddComponentParameter(70, "Variant", Variant.Filled);
            builder.AddComponentParameter(71, "Color", Color.Default);
            builder.AddComponentParameter(72, "Size", Size.Small);
            builder.AddComponentParameter(73, "Class", "px-2 py-0 ma-0");
            builder.AddComponentParameter(74, "Style", "height: 18px; margin-top: -4px; margin-right: 4px; color: var(--mud-palette-success-text);");
            builder.AddAttribute(75, "ChildContent", (RenderFragment)(chip =>
            {
                chip.OpenComponent<MudText>(76);
                chip.AddComponentParameter(77, "Typo", Typo.caption);
                chip.AddComponentParameter(78, "Style", "font-size: 0.75em;");
                chip.AddAttribute(79, "ChildContent", (RenderFragment)(timer =>
                {
                    timer.OpenComponent<Timer>(80);
                    // Every item that is not canceled reaches this point, so ReleasedTime must
                    // have a value for those items, or reading .Value fails. The timer starts from
                    // that time after passing through RoundUpToWholeSecond.
                    timer.AddComponentParameter(81, "Start", DateTimeOffsetExtensions.RoundUpToWholeSecond(MakeItem.ReleasedTime.Value));
                    timer.CloseComponent();
                }));
                chip.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        MakeItem.Changed += ItemChanged;

        OrderChangeNotifier.Updated += OnOrderUpdated;

        // Looked up once rather than on each render. Order updates only re-render the card, and
        // the header then reads this same reference.
        _order = State.GetOrder(MakeItem.Order);
    }

    public override void Dispose()
    {
        MakeItem.Changed -= ItemChanged;

        OrderChangeNotifier.Updated -= OnOrderUpdated;

        base.Dispose();
    }

    private void OnOrderUpdated(Dorroza.State.Changes.OrderChange change)
    {
        // Compares by Id, so only updates to this card's own order re-render it, and changes to
        // other orders are ignored.
        if (change.Order.Id == _order.Id)
        {
            ReRender();
        }
    }

    private void ItemChanged(IMakeItem makeItem, MakeItemChangeType change)
    {
        // Only status and cancel changes re-render the card. These are the changes that drive its
        // color, timer, cancel icon, highlight badge and the button's wait condition.
        if (change is MakeItemChangeType.Status or MakeItemChangeType.Canceled)
        {
            ReRender();
        }
    }

    private bool TimerVisible()
    {
        if (MakeItem.IsCanceled)
        {
            return false;
        }

        return true;
    }

    private Color GetColor()
    {
        return MakeItem.IsCanceled ? Color.Dark : Color.Success;
    }

    private string GetStyle()
    {
        return $@"position: relative; height: {_height}px; width: {Width};";
    }

    /// <summary>
    /// A cancelled item is finished to clear it from the list. Any other item is started. The
    /// finish is awaited, so the button reports its errors; the start is not awaited, so the method
    /// returns before it completes.
    /// </summary>
    private async Task ProcessAsync()
    {
        // IsCanceled is read at click time, so an item canceled after the card last rendered is
        // still finished rather than started.
        if (MakeItem.IsCanceled)
        {
            await FinishMakeItemHandler.ExecuteAsync(MakeItem);
        }
        else
        {
            StartMakeItemHandler.ExecuteAsync(MakeItem);
        }
    }
}
