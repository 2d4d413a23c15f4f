/*
 * Renders one expo order as a card, building the Blazor render tree by hand instead of from
 * markup. The order object and three notifiers are subscribed to on init and unsubscribed on
 * dispose, and each event leads to a re-render only when it concerns this card's order. A scan of
 * the matching, unfinished order sets a highlight flag, scrolls the card into view and re-renders.
 * Every render that finds the flag still set schedules ClearHighlight four seconds later.
 * Parameters switch whole sections on or off, and the card's border and background are recomputed
 * from the highlight and cancel state on each render.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Chips;
using Dorroza.Shell.Components.Display;
using Dorroza.Shell.Extensions;
using Dorroza.Shell.Handlers.Scanning;
using Dorroza.Shell.Providers;
using Dorroza.Shell.Resolvers;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Expo.ExpoOrder.Buttons;
using Dorroza.Shell.Stations.Expo.ExpoOrder.FulfillmentBatch;
using Dorroza.Shell.Utilities;
using Dorroza.State;
using Dorroza.State.Changes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder;

public class ExpoOrderCard : BaseComponent
{
    /// <summary>
    /// Required: OnInitialized dereferences it to subscribe, so it must be set before init.
    /// Handlers attach to the instance present at that moment, so the card expects this parameter
    /// to stay the same object for its lifetime.
    /// </summary>
    [Parameter] public IExpoOrder ExpoOrder { get; set; } = null!;
    [Parameter] public bool ExpoItemsUseGrid { get; set; }
    [Parameter] public int? ExpoItemsMaxHeight { get; set; }

    [Parameter] public bool ActionsVisible { get; set; } = true;
    [Parameter] public bool ExpoItemsVisible { get; set; } = true;
    [Parameter] public bool DestinationVisible { get; set; } = true;
    [Parameter] public bool AllowOrderDetails { get; set; } = true;


    [Inject] private IScrollUtility ScrollUtility { get; set; } = null!;
    [Inject] private IActionScheduler ActionScheduler { get; set; } = null!;
    [Inject] private IScanHandler ScanHandler { get; set; } = null!;
    [Inject] private IRenderTracker RenderTracker { get; set; } = null!;
    [Inject] private IOrderChangeNotifier OrderChangeNotifier { get; set; } = null!;
    [Inject] private IOrderDetailsDialogProvider OrderDetailsDialogProvider { get; set; } = null!;
    [Inject] private IDestinationResolver DestinationResolver { get; set; } = null!;

    /// <summary>
    /// Set only by a matching scan and cleared only by ClearHighlight. It drives the success border
    /// in GetStyle and the delayed clear scheduled in OnAfterRender.
    /// </summary>
    private bool _highlight;
    /// <summary>
    /// Handle of the pending ClearHighlight run. It is cancelled before a new highlight starts and
    /// on dispose.
    /// </summary>
    private Guid? _taskId;

    /// <summary>
    /// The style comes from GetStyle on every render, so a highlight or cancel change shows up
    /// after the next re-render. The ScrollAnchor is placed before the content stack.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Class", "ma-0 pa-0 justify-start");
        builder.AddComponentParameter(2, "Elevation", 2);
        builder.AddComponentParameter(3, "Width", "100%");
        builder.AddComponentParameter(4, "Style", GetStyle());
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<ScrollAnchor>(0);
            paper.AddComponentParameter(1, "ExpoOrder", ExpoOrder);
            paper.CloseComponent();

            paper.OpenComponent<KonStack>(2);
            paper.AddComponentParameter(3, "Class", "ma-2");
            paper.AddComponentParameter(4, "ChildContent", (RenderFragment)BuildCardContent);
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Each subscription here has a matching removal in Dispose. Adding a handler without removing
    /// it there would keep the card reachable from the notifiers after it leaves the page.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        ExpoOrder.Changed += OnExpoOrderChanged;
        OrderChangeNotifier.Updated += OnOrderUpdated;
        ScanHandler.OrderScanned += OnOrderScanned;
    }

    /// <summary>
    /// Cancelling the pending task keeps ClearHighlight from running and re-rendering after the
    /// component is gone. RenderTracker is told about ExpoOrder.Id, the same key used in
    /// OnAfterRender.
    /// </summary>
    public override void Dispose()
    {
        ExpoOrder.Changed -= OnExpoOrderChanged;
        OrderChangeNotifier.Updated -= OnOrderUpdated;
        ScanHandler.OrderScanned -= OnOrderScanned;
        RenderTracker.Disposed(ExpoOrder.Id);
        ActionScheduler.Cancel(_taskId);
        base.Dispose();
    }

    protected override void OnAfterRender(bool firstRender)
    {
        if (firstRender)
            RenderTracker.Rendered(ExpoOrder.Id);

        // Runs after every render while the flag is set. Example: a scan at 10:00:00 renders the
        // green border, and the clear is scheduled for 10:00:04. ClearHighlight then sets the flag
        // false and re-renders, and this check schedules nothing more.
        if (_highlight)
            _taskId = ActionScheduler.RunAt(DateTimeOffset.Now.AddSeconds(4), ClearHighlight);
    }

    /// <summary>
    /// The match uses the underlying order's id (ExpoOrder.Order.Id), not ExpoOrder.Id, which is
    /// the key used for scrolling and render tracking.
    /// </summary>
    private void OnOrderUpdated(OrderChange change)
    {
        if (change.Order.Id == ExpoOrder.Order.Id)
            ReRenderDebounced();
    }

    /// <summary>
    /// Finished orders and scans of other orders are ignored. Cancelling the earlier task first
    /// stops an older timer from clearing the new highlight early. The scroll call is not awaited.
    /// </summary>
    private Task OnOrderScanned(Guid order)
    {
        if (ExpoOrder.IsFinished || order != ExpoOrder.Order.Id)
            return Task.CompletedTask;

        ActionScheduler.Cancel(_taskId);
        _highlight = true;
        ScrollUtility.ScrollToAsync(ExpoOrder.Id, new ScrollOptions(behavior: "auto", block: "center", inline: "center"));
        ReRender();
        return Task.CompletedTask;
    }

    /// <summary>
    /// The guard makes a late or repeated call a no-op, so it causes no extra render.
    /// </summary>
    private void ClearHighlight()
    {
        if (!_highlight) return;
        _highlight = false;
        ReRender();
    }

    private void OpenOrderDetails()
    {
        OrderDetailsDialogProvider.OpenAsync(ExpoOrder.Order.Id);
    }

    /// <summary>
    /// Example: highlighted and not canceled gives "width: 100%;border: 2px solid
    /// var(--mud-palette-success);background-color: var(--mud-palette-background)". Not highlighted
    /// gives a 1px divider-colored border. Canceled swaps in the disabled background.
    /// </summary>
    private string GetStyle()
    {
        var style = "width: 100%;";
        if (_highlight) style += $"border: 2px solid var(--mud-palette-success);";
        else style += $"border: 1px solid var(--mud-palette-divider);";

        if (ExpoOrder.IsCanceled) style += "background-color: var(--mud-palette-action-disabled-background)";
        else style += "background-color: var(--mud-palette-background)";

        return style;
    }

    /// <summary>
    /// True only when the station setting shows expo items and at least one non-canceled item is
    /// not approved.
    /// </summary>
    private bool ShowReadyWarning()
    {
        if (!CurrentStation.Settings.ExpoItemsVisible) return false;
        return !AllItemsApproved();
    }

    /// <summary>
    /// Canceled items are skipped whatever their review status. An empty item list counts as all
    /// approved because Any returns false.
    /// </summary>
    private bool AllItemsApproved()
    {
        return !ExpoOrder.Items.Any(i => i.OrderItem.OrderItemReview.Status != OrderItemReviewStatus.Approved && !i.IsCanceled);
    }

    /// <summary>
    /// Only Released and Status changes re-render here; other change types are ignored by this
    /// card.
    /// </summary>
    private void OnExpoOrderChanged(IExpoOrder expoOrder, ExpoOrderChangeType changeType)
    {
        if (changeType is ExpoOrderChangeType.Released or ExpoOrderChangeType.Status)
            ReRender();
    }

    /// <summary>
    /// A canceled order never shows timing. Otherwise any one of these three sources is enough. The
    /// row can still render with both cells empty, for example when only the device flag is set and
    /// the order is not yet released.
    /// </summary>
    private bool ShowTiming()
    {
        if (ExpoOrder.IsCanceled) return false;
        return ExpoOrder.Order.RequestedFinishTime.HasValue
               || CurrentDevice.System.OrderTimingVisible
               || DestinationResolver.IsOrderTimerVisible(ExpoOrder.Order.DestinationNumber);
    }

    /// <summary>
    /// Layout from top to bottom: header, optional timing row, spacer, then either the items
    /// container or the summary button, spacer, service row (only with items visible), and finally
    /// the actions. Sequence numbers are fixed literals and each conditional branch has its own
    /// range. Blazor's diff relies on this to match frames across renders, so reusing or computing
    /// them would patch the wrong frames.
    /// </summary>
    private void BuildCardContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "Justify", (Justify?)Justify.SpaceBetween);
        builder.AddComponentParameter(3, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(4, "StretchItems", (StretchItems?)StretchItems.Start);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildHeader);
        builder.CloseComponent();

        if (ShowTiming())
        {
            builder.OpenComponent<KonStack>(6);
            builder.AddComponentParameter(7, "Row", true);
            builder.AddComponentParameter(8, "Style", "width: 100%;");
            builder.AddComponentParameter(9, "Justify", (Justify?)Justify.SpaceBetween);
            builder.AddComponentParameter(10, "StretchItems", (StretchItems?)StretchItems.All);
            builder.AddComponentParameter(11, "Spacing", 2);
            builder.AddComponentParameter(12, "ChildContent", (RenderFragment)BuildTiming);
            builder.CloseComponent();
        }

        // Static spacer giving top margin before the items section.
        builder.AddMarkupContent(13, "<div class=\"mt-2\"></div>");

        if (ExpoItemsVisible)
        {
            builder.OpenComponent<ExpoItemsContainer>(14);
            builder.AddComponentParameter(15, "ExpoOrder", ExpoOrder);
            builder.AddComponentParameter(16, "UseGrid", ExpoItemsUseGrid);
            builder.AddComponentParameter(17, "MaxHeight", ExpoItemsMaxHeight);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<ExpoItemsSummaryButton>(18);
            builder.AddComponentParameter(19, "ExpoOrder", ExpoOrder);
            builder.CloseComponent();
        }

        builder.AddMarkupContent(20, "<div class=\"mt-2\"></div>");

        // The service row follows the same flag as the items container, so it disappears when only
        // the summary button is shown.
        if (ExpoItemsVisible)
        {
            builder.OpenComponent<KonStack>(21);
            builder.AddComponentParameter(22, "Row", true);
            builder.AddComponentParameter(23, "AlignItems", (AlignItems?)AlignItems.Center);
            builder.AddComponentParameter(24, "Justify", (Justify?)Justify.SpaceBetween);
            builder.AddComponentParameter(25, "Style", "width: 100%;");
            builder.AddComponentParameter(26, "Class", "mb-2");
            builder.AddComponentParameter(27, "ChildContent", (RenderFragment)BuildServiceRow);
            builder.CloseComponent();
        }

        if (ActionsVisible)
        {
            builder.OpenComponent<KonStack>(28);
            builder.AddComponentParameter(29, "Row", true);
            builder.AddComponentParameter(30, "AlignItems", (AlignItems?)AlignItems.Center);
            builder.AddComponentParameter(31, "Justify", (Justify?)Justify.SpaceBetween);
            builder.AddComponentParameter(32, "Style", "width: 100%;");
            builder.AddComponentParameter(33, "ChildContent", (RenderFragment)BuildActions);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// With AllowOrderDetails, the title sits inside a text button that opens the details dialog,
    /// and it gets the prediction icon. Without it, the same title is wrapped in a padded stack and
    /// gets no icon. The order state stack is always appended after either form.
    /// </summary>
    private void BuildHeader(RenderTreeBuilder builder)
    {
        if (AllowOrderDetails)
        {
            builder.OpenComponent<KonButton>(0);
            builder.AddComponentParameter(1, "Variant", Variant.Text);
            builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenOrderDetails));
            builder.AddComponentParameter(3, "Class", "px-0");
            builder.AddComponentParameter(4, "Style", "text-align: left;");
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(button =>
            {
                button.OpenComponent<KonStack>(0);
                button.AddComponentParameter(1, "Row", true);
                button.AddComponentParameter(2, "AlignItems", (AlignItems?)AlignItems.Center);
                button.AddComponentParameter(3, "Justify", (Justify?)Justify.FlexStart);
                button.AddComponentParameter(4, "Style", "width: 100%;");
                button.AddComponentParameter(5, "ChildContent", BuildOrderTitle(true));
                button.CloseComponent();
            }));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<KonStack>(6);
            builder.AddComponentParameter(7, "Row", true);
            builder.AddComponentParameter(8, "AlignItems", (AlignItems?)AlignItems.Center);
            builder.AddComponentParameter(9, "Justify", (Justify?)Justify.FlexStart);
            builder.AddComponentParameter(10, "Style", "width: 100%;");
            builder.AddComponentParameter(11, "Class", "pl-1 py-2");
            builder.AddComponentParameter(12, "ChildContent", BuildOrderTitle(false));
            builder.CloseComponent();
        }

        builder.OpenComponent<KonStack>(13);
        builder.AddComponentParameter(14, "Row", true);
        builder.AddComponentParameter(15, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(16, "ChildContent", (RenderFragment)BuildOrderState);
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns a closure, so ExpoOrder and the station setting are read when the fragment renders,
    /// not when it is created. When withPredictionIcon is false, the PredictionIcon parameter is
    /// not passed at all, leaving OrderName's own default.
    /// </summary>
    private RenderFragment BuildOrderTitle(bool withPredictionIcon) => builder =>
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", Typo.h6);
        builder.AddComponentParameter(2, "Class", "truncate mr-2");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(text =>
        {
            text.OpenElement(0, "b");
            text.OpenComponent<OrderName>(1);
            text.AddComponentParameter(2, "Order", ExpoOrder.Order.Id);
            if (withPredictionIcon)
                text.AddComponentParameter(3, "PredictionIcon", CurrentStation.Settings.PredictionIndicatorVisible);
            text.CloseComponent();
            text.CloseElement();
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// A canceled order shows only the centered cancelled chip and returns early, so the
    /// destination is hidden even when DestinationVisible is true.
    /// </summary>
    private void BuildOrderState(RenderTreeBuilder builder)
    {
        if (ExpoOrder.IsCanceled)
        {
            builder.OpenComponent<KonStack>(0);
            builder.AddComponentParameter(1, "Row", true);
            builder.AddComponentParameter(2, "Style", "width: 100%;");
            builder.AddComponentParameter(3, "Justify", (Justify?)Justify.Center);
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<CancelledChip>(0);
                stack.AddComponentParameter(1, "CanceledTime", ExpoOrder.CanceledTime);
                stack.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        if (DestinationVisible)
        {
            builder.OpenComponent<DestinationName>(5);
            builder.AddComponentParameter(6, "Order", ExpoOrder.Order.Id);
            builder.CloseComponent();
        }
    }

    private void BuildTiming(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // The elapsed timer appears only for released orders without a requested finish time whose
        // destination enables timers. The requested-finish chip below takes precedence.
        if (!ExpoOrder.Order.RequestedFinishTime.HasValue && ExpoOrder.IsReleased && DestinationResolver.IsOrderTimerVisible(ExpoOrder.Order.DestinationNumber))
        {
            builder.OpenComponent<OrderTimerChip>(1);
            builder.AddComponentParameter(2, "Created", ExpoOrder.Order.Created);
            builder.AddComponentParameter(3, "Destination", ExpoOrder.Order.DestinationNumber);
            builder.CloseComponent();
        }
        builder.CloseElement();

        // Both divs are emitted even when empty, so with SpaceBetween the requested-finish chip
        // stays in the right-hand cell.
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "style", "text-align: right;");
        if (ExpoOrder.Order.RequestedFinishTime.HasValue)
        {
            builder.OpenComponent<RequestedFinishTimeChip>(6);
            builder.AddComponentParameter(7, "Order", ExpoOrder.Order);
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    private void BuildServiceRow(RenderTreeBuilder builder)
    {
        // The empty div is kept when the device hides fulfillment batches, so ServiceItems still
        // sits in the second, right-hand slot.
        builder.OpenElement(0, "div");
        if (CurrentDevice.System.FulfillmentBatchVisible)
        {
            builder.OpenComponent<FulfillmentBatchContainer>(1);
            builder.AddComponentParameter(2, "ExpoOrder", ExpoOrder);
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.OpenElement(3, "div");
        builder.OpenComponent<ServiceItems>(4);
        builder.AddComponentParameter(5, "ExpoOrder", ExpoOrder);
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Print and ready buttons are grouped in the left stack. ExpoOrderActions is a separate
    /// sibling, so the parent row's SpaceBetween places it at the far end.
    /// </summary>
    private void BuildActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(3, "Justify", (Justify?)Justify.FlexStart);
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<PrintButton>(0);
            stack.AddComponentParameter(1, "ExpoOrder", ExpoOrder);
            stack.CloseComponent();

            stack.OpenComponent<ReadyButtonContainer>(2);
            stack.AddComponentParameter(3, "ExpoOrder", ExpoOrder);
            stack.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<ExpoOrderActions>(5);
        builder.AddComponentParameter(6, "ExpoOrder", ExpoOrder);
        builder.CloseComponent();
    }
}
