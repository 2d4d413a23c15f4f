/*
 * Shows one fulfillment order as a card and briefly highlights it when its order is scanned. A
 * scan of its order id cancels any pending clear, sets the highlight, scrolls the card to the
 * center and re-renders. The next OnAfterRender then schedules ClearHighlight four seconds later
 * through the action scheduler. Status changes re-render at once, while order notifier updates
 * re-render debounced and only for the matching order. Dispose removes every subscription made in
 * OnInitialized and cancels the scheduled clear.
 */
namespace Dorroza.Shell.Stations.Fulfillment.FulfillmentOrder;

using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Components;
using Components.Chips;
using Dorroza.Components.Device;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Components.Display;
using Dorroza.Shell.Extensions;
using Dorroza.Shell.Handlers.Scanning;
using Dorroza.Shell.Providers;
using Dorroza.Shell.Resolvers;
using Dorroza.Shell.Services;
using Dorroza.Shell.Utilities;
using State;
using State.Changes;

public partial class FulfillmentOrderCard : BaseComponent
{
    private bool _highlight;
    private Guid? _taskId;

    [Parameter]
    public IFulfillmentOrder FulfillmentOrder { get; set; } = default!;

    [Inject]
    private IRenderTracker RenderTracker { get; set; } = default!;

    [Inject]
    private IDestinationResolver DestinationResolver { get; set; } = default!;

    [Inject]
    private IScrollUtility ScrollUtility { get; set; } = default!;

    [Inject]
    private IActionScheduler ActionScheduler { get; set; } = default!;

    [Inject]
    private IScanHandler ScanHandler { get; set; } = default!;

    [Inject]
    private IOrderDetailsDialogProvider OrderDetailsDialogProvider { get; set; } = default!;

    [Inject]
    private IOrderChangeNotifier OrderChangeNotifier { get; set; } = default!;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        FulfillmentOrder.StatusChanged += OnStatusChanged;
        OrderChangeNotifier.Updated += OnOrderUpdated;

        ScanHandler.OrderScanned += OnOrderScanned;
    }

    public override void Dispose()
    {
        FulfillmentOrder.StatusChanged -= OnStatusChanged;
        OrderChangeNotifier.Updated -= OnOrderUpdated;

        ScanHandler.OrderScanned -= OnOrderScanned;
        ActionScheduler.Cancel(_taskId);

        base.Dispose();
    }

    protected override void OnAfterRender(bool firstRender)
    {
        if (firstRender)
        {
            // Reports the first render to the render tracker, keyed by the fulfillment order id.
            RenderTracker.Rendered(FulfillmentOrder.Id);
        }

        // Runs after every render while highlighted, so each such render schedules a clear four
        // seconds out and stores its id in _taskId.
        if (_highlight)
        {
            var time = DateTimeOffset.Now.AddSeconds(4);
            _taskId = ActionScheduler.RunAt(time, ClearHighlight);
        }
    }

    private void ClearHighlight()
    {
        // The check makes a late or repeated clear do nothing once the highlight is already off.
        if (_highlight)
        {
            _highlight = false;
            ReRender();
        }
    }

    private Task OnOrderScanned(Guid order)
    {
        // Scans of other orders, or of a fulfillment order that is already fulfilled, leave the
        // card untouched.
        if (FulfillmentOrder.IsFulfilled || order != FulfillmentOrder.Order.Id)
        {
            return Task.CompletedTask;
        }

        ActionScheduler.Cancel(_taskId);
        _highlight = true;

        ScrollUtility.ScrollToAsync(
            FulfillmentOrder.Id,
            new ScrollOptions("auto", "center", "center"));

        ReRender();

        return Task.CompletedTask;
    }

    private void OnOrderUpdated(OrderChange change)
    {
        if (change.Order.Id == FulfillmentOrder.Order.Id)
        {
            ReRenderDebounced();
        }
    }

    private void OnStatusChanged(IFulfillmentOrder order)
    {
        ReRender();
    }

    private void OpenOrderDetails()
    {
        OrderDetailsDialogProvider.OpenAsync(FulfillmentOrder.Order.Id);
    }

    private DateTimeOffset GetTimerStart()
    {
        // Orders with a requested finish time count from their release time, which the ! assumes
        // is set whenever that holds; other orders count from creation.
        return FulfillmentOrder.Order.RequestedFinishTime.HasValue
            ? FulfillmentOrder.Order.ReleasedTime!.Value.RoundUpToWholeSecond()
            : FulfillmentOrder.Order.Created.RoundUpToWholeSecond();
    }

    private string GetStyle()
    {
        var builder = "width: 100%;";

        if (_highlight)
        {
            builder += "border: 2px solid var(--mud-palette-success);";
        }
        else
        {
            builder += "border: 1px solid var(--mud-palette-divider);";
        }

        // Example: a highlighted, uncanceled order gives "width: 100%;border: 2px solid
        // var(--mud-palette-success);background-color: var(--mud-palette-background)".
        if (FulfillmentOrder.Order.IsCanceled)
        {
            builder += "background-color: var(--mud-palette-action-disabled-background)";
        }
        else
        {
            builder += "background-color: var(--mud-palette-background)";
        }

        return builder;
    }
}
