/*
 * Offers an undo for orders the current fulfillment station marks fulfilled. A snackbar names the
 * order, and clicking its action sends a recall of that fulfillment order to the state service.
 * Status changes are ignored while the station is closed, while finish-all runs, and for canceled
 * or unfulfilled orders. Only the latest snackbar is tracked, and showing a new one removes the
 * previous one.
 */
namespace Dorroza.Shell.Stations.Fulfillment.Monitors;

using Dorroza.Components.Device;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Fulfillment.Services;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using MudBlazor;
using System;
using System.Threading.Tasks;

public partial class RecallLastOrderMonitor : ComponentBase, IDisposable
{
    /// <summary>
    /// The snackbar last shown by Show; Hide sets it back to null.
    /// </summary>
    private Snackbar _currentSnackbar;

    [Inject]
    private IFinishAllService FinishAllService { get; set; }
    
    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private ICurrentFulfillmentStation CurrentFulfillmentStation { get; set; }
    
    [Inject]
    private IStateService StateService { get; set; }
    
    [Inject]
    private IState State { get; set; }
    
    [Inject]
    private IMessageDialogService MessageDialogService { get; set; }

    [Inject]
    private ILogger<RecallLastOrderMonitor> Logger { get; set; }
    
    protected override void OnInitialized()
    {
        CurrentFulfillmentStation.Queue.OrderStatusChanged += OnOrderStatusChanged;
    }
    
    public void Dispose()
    {
        CurrentFulfillmentStation.Queue.OrderStatusChanged -= OnOrderStatusChanged;
    }
    
    /// <summary>
    /// Builds a record carrying the fulfillment order id, its order's id and this station's number.
    /// It awaits the recall before re-rendering.
    /// </summary>
    private async Task Recall(IFulfillmentOrder fulfillmentOrder)
    {
        Logger.LogInformation($"Recalling fulfillment order {fulfillmentOrder.Id}");

        var recalled = new Dorroza.State.Services.FulfillmentOrder
        {
            Id = fulfillmentOrder.Id,
            Order = fulfillmentOrder.Order.Id,
            Station = CurrentFulfillmentStation.Settings.Number
        };

        await StateService.RecallFulfillmentOrderAsync(recalled);

        StateHasChanged();
    }

    private void Hide()
    {
        if (_currentSnackbar != null)
        {
            Snackbar.Remove(_currentSnackbar);
            _currentSnackbar = null;
        }
    }

    private void Show(IFulfillmentOrder fulfillmentOrder)
    {
        Hide();

        // The message is the order name followed by the fulfilled text, and the snackbar key
        // embeds the fulfillment order id.
        _currentSnackbar = Snackbar.Add(fulfillmentOrder.Order.Name + " " + Resources.Fulfilled, Severity.Info, config =>
        {
            config.Action = Resources.Undo;
            config.ActionColor = Color.Dark;
            config.ActionVariant = Variant.Filled;

            // Turn on checkmark
            config.Icon = @"<path d=""M0 0h24v24H0z"" fill=""none""/><path d=""M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z""/>";
            config.ShowCloseIcon = false;

            // Display for 4 seconds
            config.VisibleStateDuration = 4000;

            // Clicking recalls the fulfillment order that was captured when the snackbar was
            // shown.
            config.OnClick = async(snackbar) =>
            {
                await Recall(fulfillmentOrder);
            };
        }, $"recall-{fulfillmentOrder.Id}");
    }

    private void OnOrderStatusChanged(IFulfillmentOrder fulfillmentOrder)
    {
        if (!CurrentFulfillmentStation.IsOpen)
        {
            return;
        }

        if (FinishAllService.Running)
        {
            return;
        }

        if (fulfillmentOrder.Order.IsCanceled)
        {
            return;
        }

        if (!fulfillmentOrder.IsFulfilled)
        {
            return;
        }

        Show(fulfillmentOrder);
    }
}
