/*
 * Raises the layout service's change notification when the station opens. It also raises it when
 * the station is closed and the provider has no orders left, and provider updates and removals
 * re-check that closed-and-empty condition.
 */
namespace Dorroza.Shell.Stations.Fulfillment;

using Dorroza.Shell.Components;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Fulfillment.Providers;
using Dorroza.State;
using Microsoft.AspNetCore.Components;

public partial class Layout : BaseComponent
{
    [Inject]
    private IFulfillmentOrdersProvider FulfillmentOrdersProvider { get; set; }

    [Inject]
    private ILayoutService LayoutService { get; set; }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        FulfillmentOrdersProvider.Updated += OnInProgressChanged;
        FulfillmentOrdersProvider.Removed += FulfillmentOrdersService_Removed;

        CurrentStation.IsOpenChanged += OnIsOpenChanged;
    }

    public override void Dispose()
    {
        FulfillmentOrdersProvider.Updated -= OnInProgressChanged;
        FulfillmentOrdersProvider.Removed -= FulfillmentOrdersService_Removed;

        CurrentStation.IsOpenChanged -= OnIsOpenChanged;

        base.Dispose();
    }

    private void OnInProgressChanged()
    {
        EvaluateIsOpen();
    }

    /// <summary>
    /// Opening raises the notification at once. Closing falls through to the same check that
    /// updates and removals use.
    /// </summary>
    private void OnIsOpenChanged(bool value)
    {
        if (value)
        {
            LayoutService.InvokeLayoutChanged();
            return;
        }

        EvaluateIsOpen();
    }

    private void EvaluateIsOpen()
    {
        if (CurrentStation.IsOpen)
        {
            return;
        }

        if (FulfillmentOrdersProvider.Count == 0)
        {
            LayoutService.InvokeLayoutChanged();
        }
    }

    /// <summary>
    /// The removed order is not used; a removal runs the same check as an update.
    /// </summary>
    private void FulfillmentOrdersService_Removed(IFulfillmentOrder orderInProgress)
    {
        OnInProgressChanged();
    }
}
