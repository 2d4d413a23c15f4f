/*
 * Marks a fulfillment order's position so it can be scrolled into view. A scroll request carrying
 * this fulfillment order's id scrolls the anchor element through JS interop. A finished change for
 * the same underlying order re-renders the component.
 */
namespace Dorroza.Shell.Stations.Fulfillment;

using System;
using System.Threading.Tasks;
using Dorroza.Shell.Extensions;
using Dorroza.Shell.Services;
using Dorroza.State;
using Dorroza.State.Changes;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Dorroza.Shell.Utilities;

public partial class ScrollAnchor : ComponentBase, IDisposable
{
    private ElementReference _anchor;

    [Parameter]
    public IFulfillmentOrder FulfillmentOrder { get; set; }

    [Inject]
    private IJSRuntime JS { get; set; }

    [Inject]
    private IOrderChangeNotifier OrderChangeNotifier { get; set; }

    [Inject]
    private IScrollUtility ScrollUtility { get; set; }

    protected override void OnInitialized()
    {
        OrderChangeNotifier.Finished += OnOrderFinished;
        ScrollUtility.OnScrollTo += OnScrollTo;
    }

    public void Dispose()
    {
        OrderChangeNotifier.Finished -= OnOrderFinished;
        ScrollUtility.OnScrollTo -= OnScrollTo;
    }

    /// <summary>
    /// Matches on the order id, not the fulfillment order id. It re-renders through InvokeAsync,
    /// which runs on the renderer's context.
    /// </summary>
    private void OnOrderFinished(OrderChange change)
    {
        if (change.Order.Id == FulfillmentOrder.Order.Id)
        {
            InvokeAsync(StateHasChanged);
        }
    }

    private async Task OnScrollTo(Guid id, ScrollOptions options)
    {
        if (id == FulfillmentOrder.Id)
        {
            await _anchor.ScrollIntoViewAsync(JS, options);
        }
    }
}
