/*
 * Renders one order item as a card, building the render tree in code instead of markup. On
 * initialization it looks up the item's order, resolves the destination name, works out whether
 * and how the item is highlighted, and subscribes to item-format and order-update events; Dispose
 * removes both subscriptions. BuildRenderTree wraps a MudPaper card in a div that gets a highlight
 * border, with a row of label chips above it when highlighted. The card body is assembled by a
 * chain of private render methods: header (title button, chips, destination, timer, actions),
 * notes and modifiers, modifier parent and review actions. The parent supplies those fragments and
 * the flags, with FinishOnly switching to a compact layout without notes, modifiers or workflow
 * warning.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components.Chips;
using Dorroza.Shell.Components.Display;
using Dorroza.Shell.Components.Modifiers;
using Dorroza.Shell.Resolvers;
using Dorroza.Shell.Utilities;
using Dorroza.State;
using Dorroza.State.Changes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Components.Items;

/// <summary>
/// Each builder call below passes a fixed literal sequence number; Blazor's diff matches frames by
/// these numbers between renders, so keep them literal per call site rather than computed.
/// </summary>
public class ItemTemplate : BaseComponent
{
    /// <summary>
    /// SVG path markup passed as the Icon value of the MudIcon inside every highlight chip.
    /// </summary>
    private const string HighlightIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M11.99 2C6.47 2 2 6.48 2 12s4.47 10 9.99 10C17.52 22 22 17.52 22 12S17.52 2 11.99 2zm4.24 16L12 15.45 7.77 18l1.12-4.81-3.73-3.23 4.92-.42L12 5l1.92 4.53 4.92.42-3.73 3.23L16.23 18z\"/>";

    #region Injects

    /// <summary>
    /// The formatter supplies guest text, the notifier raises order updates, and the two resolvers
    /// decide highlighting and destination names.
    /// </summary>
    [Inject] private IOrderFormatter OrderFormatter { get; set; }
    [Inject] private IOrderChangeNotifier OrderChangeNotifier { get; set; }
    [Inject] private IItemFormatResolver ItemFormatResolver { get; set; }
    [Inject] private IDestinationResolver DestinationResolver { get; set; }

    #endregion

    #region Parameters

    /// <summary>
    /// Invoked when the title button is clicked; when null, the click does nothing.
    /// </summary>
    [Parameter] public Func<Task> DetailsFunc { get; set; }
    [Parameter] public IOrderItem Item { get; set; }
    [Parameter] public DateTimeOffset ExpectedReleaseTime { get; set; }
    [Parameter] public DateTimeOffset? ReleaseTime { get; set; }
    /// <summary>
    /// When true the name line shows the guest text from OrderFormatter instead of the OrderName
    /// component.
    /// </summary>
    [Parameter] public bool ShowGuest { get; set; }
    /// <summary>
    /// Destination text is shown by default but is never shown for a canceled item, whatever this
    /// flag says.
    /// </summary>
    [Parameter] public bool ShowDestination { get; set; } = true;
    [Parameter] public bool ShowPredictionIcon { get; set; }
    [Parameter] public bool IsModifier { get; set; }
    [Parameter] public IOrderItem Parent { get; set; }
    [Parameter] public IReadOnlyList<IStationItemModifier> Modifiers { get; set; }
    /// <summary>
    /// When false, a ConfigWarning appears beside the item name, but only in the full layout, not
    /// when FinishOnly is set.
    /// </summary>
    [Parameter] public bool WorkflowMatched { get; set; } = true;
    [Parameter] public RenderFragment Actions { get; set; }
    [Parameter] public RenderFragment ReviewActions { get; set; }
    [Parameter] public RenderFragment Chips { get; set; }
    [Parameter] public RenderFragment ProgressBar { get; set; }
    [Parameter] public RenderFragment Timer { get; set; }
    /// <summary>
    /// Selects the compact layout: names swap emphasis, and the notes/modifiers row and the
    /// workflow warning are left out.
    /// </summary>
    [Parameter] public bool FinishOnly { get; set; }

    #endregion

    #region Fields

    /// <summary>
    /// Drives both the label-chip row above the card and the thick border on the wrapper div, and
    /// is set only by SetHighlight.
    /// </summary>
    private bool _highlight;
    private string _destination = "";
    /// <summary>
    /// Replaced as a whole by the resolver's out argument in SetHighlight rather than filled in
    /// place.
    /// </summary>
    private List<string> _highlightLabels = new ();
    /// <summary>
    /// Looked up once in OnInitialized; its Id filters order updates and is passed to OrderName.
    /// </summary>
    private IOrder _order;

    #endregion
    
    protected override void OnInitialized()
    {
        base.OnInitialized();

        // Item must be set before initialization; the order and destination are fetched only here,
        // so a later Item of another order would still show the first order's destination.
        _order = State.GetOrder(Item.Order);
        _destination = DestinationResolver.GetName(_order.DestinationNumber, _order.DestinationName);
            
        SetHighlight();
        // Subscribing after SetHighlight means the first render already has highlight state, and
        // the handlers only keep it current.
        SettingsService.ItemFormatChanged += OnItemFormatChanged;
        OrderChangeNotifier.Updated += OnOrderUpdated;
    }

    public override void Dispose()
    {
        // Removing both handlers stops the services from calling SetHighlight and
        // ReRenderDebounced on this component after it has been disposed.
        SettingsService.ItemFormatChanged -= OnItemFormatChanged;
        OrderChangeNotifier.Updated -= OnOrderUpdated;
        base.Dispose();
    }

    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "my-4");
        builder.AddAttribute(2, "style", "width: 100%; scroll-snap-align: end;");

        // The chip row is right-aligned so the labels sit above the card's right edge.
        if (_highlight)
        {
            builder.OpenComponent<KonStack>(3);
            builder.AddComponentParameter(4, "Row", true);
            builder.AddComponentParameter(5, "Style", "width: 100%;");
            builder.AddComponentParameter(6, "Justify", (Justify?)Justify.FlexEnd);
            builder.AddComponentParameter(7, "ChildContent", (RenderFragment)RenderHighlightLabels);
            builder.CloseComponent();
        }

        builder.OpenElement(8, "div");
        // Empty style when not highlighted, so the wrapper then adds no border, padding or margin.
        builder.AddAttribute(9, "style", GetHighlighterStyle());

        builder.OpenComponent<MudPaper>(10);
        builder.AddComponentParameter(11, "Class", "pa-0 justify-start");
        builder.AddComponentParameter(12, "Elevation", 2);
        builder.AddComponentParameter(13, "Width", "100%");
        builder.AddComponentParameter(14, "Style", GetStyle());
        builder.AddComponentParameter(15, "ChildContent", (RenderFragment)RenderCard);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderHighlightLabels(RenderTreeBuilder builder)
    {
        // Labels are sorted with the default string comparison, so the resolver's order does not
        // matter: for example ["Rush", "Allergy"] renders as Allergy then Rush; a repeated label
        // gives a repeated chip.
        foreach (string label in _highlightLabels.OrderBy(l => l))
        {
            builder.OpenComponent<MudChip<string>>(0);
            builder.AddComponentParameter(1, "Label", (bool?)true);
            builder.AddComponentParameter(2, "Class", "ma-0 px-6 ml-2 item-highlight");
            // Square bottom corners let each chip meet the highlight border directly below it.
            builder.AddComponentParameter(3, "Style", "border-bottom-left-radius: 0; border-bottom-right-radius: 0;");
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(chipBuilder => RenderHighlightLabel(chipBuilder, label)));
            builder.CloseComponent();
        }
    }

    private void RenderHighlightLabel(RenderTreeBuilder builder, string label)
    {
        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(stackBuilder =>
        {
            stackBuilder.OpenComponent<MudIcon>(4);
            stackBuilder.AddComponentParameter(5, "Icon", HighlightIcon);
            stackBuilder.AddComponentParameter(6, "Size", Size.Small);
            stackBuilder.CloseComponent();

            // A null or empty label still yields a chip, showing only the icon.
            if (!string.IsNullOrEmpty(label))
            {
                stackBuilder.OpenComponent<MudText>(7);
                stackBuilder.AddComponentParameter(8, "Typo", Typo.body2);
                stackBuilder.AddComponentParameter(9, "Class", "ml-1");
                stackBuilder.AddComponentParameter(10, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(11, label)));
                stackBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    private void RenderCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Style", "width: 100%;");
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)RenderCardContent);
        builder.CloseComponent();
    }

    private void RenderCardContent(RenderTreeBuilder builder)
    {
        // The progress bar fragment is added only when the device's system setting for item timing
        // is on.
        if (CurrentDevice.System.ItemTimingVisible)
        {
            builder.AddContent(0, ProgressBar);
        }

        builder.OpenComponent<KonStack>(1);
        builder.AddComponentParameter(2, "Row", true);
        builder.AddComponentParameter(3, "Class", "mt-2 mb-2 mr-2 ml-0");
        builder.AddComponentParameter(4, "Justify", (Justify?)Justify.SpaceBetween);
        builder.AddComponentParameter(5, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(6, "StretchItems", (StretchItems?)StretchItems.Start);
        builder.AddComponentParameter(7, "ChildContent", (RenderFragment)RenderHeader);
        builder.CloseComponent();

        // && binds tighter than ||, so this reads as !FinishOnly && (notes not empty || any
        // modifiers); Modifiers.Count is read only when the notes are empty or FinishOnly is set.
        if (!string.IsNullOrEmpty(Item.Notes) && !FinishOnly || Modifiers.Count > 0 && !FinishOnly)
        {
            builder.OpenComponent<KonStack>(8);
            builder.AddComponentParameter(9, "Row", true);
            builder.AddComponentParameter(10, "Class", "d-flex mx-2 mt-0 mb-2");
            builder.AddComponentParameter(11, "Justify", (Justify?)Justify.FlexStart);
            builder.AddComponentParameter(12, "AlignItems", (AlignItems?)AlignItems.Stretch);
            builder.AddComponentParameter(13, "ChildContent", (RenderFragment)(rowBuilder =>
            {
                rowBuilder.OpenComponent<KonStack>(14);
                rowBuilder.AddComponentParameter(15, "Row", true);
                rowBuilder.AddComponentParameter(16, "Class", "flex-auto");
                rowBuilder.AddComponentParameter(17, "Spacing", 1);
                rowBuilder.AddComponentParameter(18, "ChildContent", (RenderFragment)RenderNotes);
                rowBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // The parent item is shown only when the item is rendered as a modifier and a parent was
        // supplied.
        if (IsModifier && Parent != null)
        {
            builder.OpenComponent<ModifierParentItem>(19);
            builder.AddComponentParameter(20, "OrderItem", Parent);
            builder.CloseComponent();
        }

        if (ReviewActions != null)
        {
            builder.AddContent(21, ReviewActions);
        }
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonButton>(0);
        // The callback is bound to this component, so after OpenDetails completes Blazor
        // re-renders it.
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDetails));
        builder.AddComponentParameter(2, "Variant", Variant.Text);
        builder.AddComponentParameter(3, "Class", "pa-0 my-0");
        builder.AddComponentParameter(4, "Style", "overflow: clip; justify-content: left;");
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)RenderTitle);
        builder.CloseComponent();

        builder.OpenComponent<KonStack>(6);
        builder.AddComponentParameter(7, "Row", true);
        builder.AddComponentParameter(8, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(9, "Justify", (Justify?)Justify.SpaceBetween);
        builder.AddComponentParameter(10, "ChildContent", (RenderFragment)RenderStatus);
        builder.CloseComponent();
    }

    private void RenderTitle(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(3, "Class", "ml-3 mr-4");
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(stackBuilder =>
        {
            stackBuilder.OpenComponent<QuantityChip>(5);
            stackBuilder.AddComponentParameter(6, "Size", Size.Large);
            stackBuilder.AddComponentParameter(7, "Quantity", Item.Quantity);
            stackBuilder.AddComponentParameter(8, "Typo", Typo.body1);
            stackBuilder.AddComponentParameter(9, "Color", Color.Tertiary);
            stackBuilder.AddComponentParameter(10, "Class", "px-3 my-0 ml-0 mr-2");
            stackBuilder.CloseComponent();

            stackBuilder.OpenComponent<KonStack>(11);
            stackBuilder.AddComponentParameter(12, "AlignItems", (AlignItems?)AlignItems.Start);
            stackBuilder.AddComponentParameter(13, "Class", "ml-1");
            stackBuilder.AddComponentParameter(14, "ChildContent", (RenderFragment)RenderNames);
            stackBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderNames(RenderTreeBuilder builder)
    {
        // In the compact layout the guest or order line gets the large h6 type and the item name
        // the smaller button type; the full layout below swaps them and adds the workflow warning.
        if (FinishOnly)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Class", "justify-start");
            builder.AddComponentParameter(2, "Typo", Typo.h6);
            builder.AddComponentParameter(3, "Style", "margin-bottom: -4px;");
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)RenderGuestOrOrder);
            builder.CloseComponent();

            builder.OpenComponent<MudText>(5);
            builder.AddComponentParameter(6, "Class", "justify-start");
            builder.AddComponentParameter(7, "Typo", Typo.button);
            builder.AddComponentParameter(8, "ChildContent", (RenderFragment)RenderItemName);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<MudText>(9);
        builder.AddComponentParameter(10, "Class", "justify-start");
        builder.AddComponentParameter(11, "Typo", Typo.button);
        builder.AddComponentParameter(12, "Style", "margin-bottom: -4px;");
        builder.AddComponentParameter(13, "ChildContent", (RenderFragment)RenderGuestOrOrder);
        builder.CloseComponent();

        builder.OpenComponent<KonStack>(14);
        builder.AddComponentParameter(15, "Row", true);
        builder.AddComponentParameter(16, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(17, "ChildContent", (RenderFragment)(rowBuilder =>
        {
            rowBuilder.OpenComponent<MudText>(18);
            rowBuilder.AddComponentParameter(19, "Class", "justify-start");
            rowBuilder.AddComponentParameter(20, "Typo", Typo.h6);
            rowBuilder.AddComponentParameter(21, "ChildContent", (RenderFragment)RenderItemName);
            rowBuilder.CloseComponent();

            rowBuilder.OpenComponent<ConfigWarning>(22);
            // The warning is always placed in the tree, with visibility driven by the negated
            // WorkflowMatched flag.
            rowBuilder.AddComponentParameter(23, "Visible", !WorkflowMatched);
            rowBuilder.AddComponentParameter(24, "Tooltip", Resources.NoMatchingWorkflowFound);
            rowBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderGuestOrOrder(RenderTreeBuilder builder)
    {
        // Guest text replaces the order name entirely; both never appear together.
        if (ShowGuest)
        {
            builder.AddContent(0, OrderFormatter.GetItemGuest(Item));
            return;
        }

        builder.OpenComponent<OrderName>(1);
        builder.AddComponentParameter(2, "Order", _order.Id);
        builder.AddComponentParameter(3, "OrderItem", (Guid?)Item.Id);
        builder.AddComponentParameter(4, "PredictionIcon", ShowPredictionIcon);
        builder.CloseComponent();
    }

    private void RenderItemName(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "b");
        builder.AddContent(1, Item.Name);
        builder.CloseElement();
    }

    private void RenderStatus(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "AlignItems", (AlignItems?)AlignItems.Center);
        // The chips stack is emitted even when Chips is null, so the destination and actions
        // stacks keep their positions in the row.
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(chipsBuilder => chipsBuilder.AddContent(4, Chips)));
        builder.CloseComponent();

        builder.OpenComponent<KonStack>(5);
        builder.AddComponentParameter(6, "AlignItems", (AlignItems?)AlignItems.End);
        builder.AddComponentParameter(7, "Justify", (Justify?)Justify.FlexEnd);
        builder.AddComponentParameter(8, "Spacing", 0);
        builder.AddComponentParameter(9, "Class", "mx-2");
        builder.AddComponentParameter(10, "StretchItems", (StretchItems?)StretchItems.All);
        builder.AddComponentParameter(11, "ChildContent", (RenderFragment)RenderDestinationAndTimer);
        builder.CloseComponent();

        builder.OpenComponent<KonStack>(12);
        builder.AddComponentParameter(13, "Row", true);
        builder.AddComponentParameter(14, "AlignItems", (AlignItems?)AlignItems.Center);
        // The actions stack is always emitted, and stays empty when Actions is null.
        builder.AddComponentParameter(15, "ChildContent", (RenderFragment)(actionsBuilder =>
        {
            if (Actions != null)
            {
                actionsBuilder.AddContent(16, Actions);
            }
        }));
        builder.CloseComponent();
    }

    private void RenderDestinationAndTimer(RenderTreeBuilder builder)
    {
        // A canceled item shows neither destination nor timer, so this returns before both.
        if (Item.CanceledTime.HasValue)
        {
            return;
        }

        if (ShowDestination)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Style", "white-space: nowrap;");
            builder.AddComponentParameter(2, "Typo", Typo.body1);
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(4, _destination)));
            builder.CloseComponent();
        }

        builder.AddContent(5, Timer);
    }

    private void RenderNotes(RenderTreeBuilder builder)
    {
        // Both checks repeat the gate in RenderCardContent, so either child is created only in the
        // full layout; both receive the same Cancelled flag from CanceledTime.
        if (!FinishOnly)
        {
            builder.OpenComponent<ModifiersContainer>(0);
            builder.AddComponentParameter(1, "Modifiers", Modifiers);
            builder.AddComponentParameter(2, "Cancelled", Item.CanceledTime.HasValue);
            builder.CloseComponent();
        }

        if (!FinishOnly)
        {
            builder.OpenComponent<ItemNote>(3);
            builder.AddComponentParameter(4, "Note", Item.Notes);
            builder.AddComponentParameter(5, "Cancelled", Item.CanceledTime.HasValue);
            builder.CloseComponent();
        }
    }

    #endregion

    private void SetHighlight()
    {
        // The resolver's return value decides whether to highlight, and its out list supplies the
        // labels shown above the card.
        _highlight = ItemFormatResolver.HighlightItem(Item, out _highlightLabels);
    }

    /// <summary>
    /// The number argument is ignored and no render is requested here, so the new highlight state
    /// appears on the component's next render.
    /// </summary>
    private void OnItemFormatChanged(int number)
    {
        SetHighlight();
    }
    
    private void OnOrderUpdated(OrderChange change)
    {
        // Updates for other orders are ignored; matching ones only re-render, without fetching the
        // order or destination again.
        if (change.Order.Id == _order.Id)
        {
            ReRenderDebounced();
        }
    }

    private async Task OpenDetails()
    {
        // Awaited so that the re-render triggered by the click callback happens after the details
        // function completes.
        if (DetailsFunc != null)
        {
            await DetailsFunc.Invoke();
        }
    }

    /// <summary>
    /// Always a 1px divider border; the background switches on CanceledTime, so for a canceled item
    /// the result is the border plus the disabled-action background.
    /// </summary>
    private string GetStyle()
    {
        string style = "border: 1px solid var(--mud-palette-divider);";
        if (Item.CanceledTime.HasValue)
        {
            style += "background-color: var(--mud-palette-action-disabled-background);";
        }
        else
        {
            style += "background-color: var(--mud-palette-background);";
        }

        return style;
    }

    /// <summary>
    /// The 8px border and 6px padding inset the card by 14px per side, while the -10px margins
    /// widen the block by 10px per side, so the highlighted card ends up 4px narrower on each side.
    /// </summary>
    private string GetHighlighterStyle()
    {
        if (_highlight)
        {
            return "border: 8px solid var(--palette-item-highlight); padding: 6px; margin-left: -10px; margin-right: -10px;";
        }

        return "";
    }
}
