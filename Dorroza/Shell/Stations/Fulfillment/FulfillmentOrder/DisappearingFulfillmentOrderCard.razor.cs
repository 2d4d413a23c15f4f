/*
 * Hides an order card with CSS once its order is fulfilled or canceled, so the card keeps its
 * space in the layout, and notifies the parent through OnDisappearing. It listens to the order's
 * StatusChanged event from initialization until disposal.
 */
namespace Dorroza.Shell.Stations.Fulfillment.FulfillmentOrder;

using Dorroza.State;
using Microsoft.AspNetCore.Components;

public partial class DisappearingFulfillmentOrderCard
{
    [Parameter]
    public IFulfillmentOrder FulfillmentOrder { get; set; }

    [Parameter]
    public EventCallback OnDisappearing { get; set; }

    private string Style => Hide ? "visibility: hidden !important;" : "";
    
    private bool Hide => FulfillmentOrder.IsFulfilled || FulfillmentOrder.IsCanceled;
    
    protected override void OnInitialized()
    {
        base.OnInitialized();
        
        FulfillmentOrder.StatusChanged += OnStatusChanged;
    }

    public override void Dispose()
    {
        FulfillmentOrder.StatusChanged -= OnStatusChanged;

        base.Dispose();
    }

    private void OnStatusChanged(IFulfillmentOrder order)
    {
        // Re-renders and raises the callback only when the new status hides the card. The callback
        // is dispatched through InvokeAsync.
        if (Hide)
        {
            ReRender();

            if (OnDisappearing.HasDelegate)
            {
                InvokeAsync(OnDisappearing.InvokeAsync);
            }
        }
    }
}
