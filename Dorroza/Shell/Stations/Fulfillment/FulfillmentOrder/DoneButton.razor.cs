/*
 * Renders the button that marks one fulfillment order as done at the current station. It stays
 * disabled until the order is finished and after the fulfillment order is fulfilled, and sends the
 * fulfillment to the state service. It subscribes to the notifier's Finished event on
 * initialization and unsubscribes on dispose, re-rendering only for its own order.
 */
namespace Dorroza.Shell.Stations.Fulfillment.FulfillmentOrder;

using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Components;
using Components.Buttons;
using Dorroza.Components.Device;
using Dorroza.Shell.Resolvers;
using State;
using State.Changes;
using State.Services;
using MudBlazor;

public partial class DoneButton : BaseComponent
{
    [Parameter]
    public IFulfillmentOrder FulfillmentOrder { get; set; } = default!;

    [Inject]
    private IButtonInfoProvider ButtonInfoProvider { get; set; } = default!;

    [Inject]
    private IOrderChangeNotifier OrderChangeNotifier { get; set; } = default!;

    [Inject]
    private IMessageDialogService MessageDialogService { get; set; } = default!;

    [Inject]
    private IStateService StateService { get; set; } = default!;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        OrderChangeNotifier.Finished += OnOrderFinished;
    }

    public override void Dispose()
    {
        OrderChangeNotifier.Finished -= OnOrderFinished;

        base.Dispose();
    }

    /// <summary>
    /// Enabled only when the order is finished and this fulfillment order is not yet fulfilled.
    /// </summary>
    private bool GetDisabled()
    {
        if (FulfillmentOrder.IsFulfilled)
        {
            return true;
        }
        else
        {
            return FulfillmentOrder.Order.IsFinished == false;
        }
    }

    private Variant GetVariant()
    {
        return Variant.Filled;
    }

    private async Task<bool> Confirm()
    {
        // IsMade short-circuits the ||, so the prompt appears only for orders not yet made.
        return FulfillmentOrder.IsMade || await MessageDialogService.PromptConfirmAsync(Resources.ConfirmFulfillUnMadeOrder);
    }

    private async Task ClickAsync()
    {
        // Skips the request when the fulfillment order is already fulfilled, so a repeat click
        // sends nothing.
        if (FulfillmentOrder.IsFulfilled == false)
        {
            var order = new Dorroza.State.Services.FulfillmentOrder
            {
                Id = FulfillmentOrder.Id,
                Order = FulfillmentOrder.Order.Id,
                Station = CurrentStation.Settings.Number
            };

            await StateService.FulfillFulfillmentOrderAsync(order);
        }
    }

    private void OnOrderFinished(OrderChange change)
    {
        if (change.Order.Id == FulfillmentOrder.Order.Id)
        {
            ReRender();
        }
    }
}
