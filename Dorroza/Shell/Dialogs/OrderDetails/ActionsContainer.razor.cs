/*
 * Provides the order details dialog's actions: cancelling the order after confirmation and, at an
 * Expo station, printing, recalling or releasing the order's first expo order. OnInitialized must
 * run first to pick that expo order. Each successful state change closes the dialogs with
 * CancelAll, while a failed recall or release shows the error and leaves the dialog open.
 */
using ExpoOrder = Dorroza.State.Services.ExpoOrder;
using Dorroza.Components.Device;
using Dorroza.Shell.Services;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Dialogs.OrderDetails;
public partial class ActionsContainer : ComponentBase
{
    [Inject]
    private IStateService StateService { get; set; } = default!;

    [Inject]
    private ICurrentStation CurrentStation { get; set; } = default!;

    [Inject]
    private IPrintingService PrintingService { get; set; } = default!;

    [Inject]
    private IMessageDialogService MessageDialogService { get; set; } = default!;

    [Inject]
    private IDialogService DialogService { get; set; } = default!;

    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = default!;

    [Parameter]
    public IOrder Order { get; set; } = default!;

    /// <summary>
    /// Set only on Expo stations, to the first expo order or to null if there is none; Print,
    /// Recall and Release all read it.
    /// </summary>
    private IExpoOrder _expoOrder = default!;

    protected override void OnInitialized()
    {
        if (CurrentStation.Settings.Type == StationType.Expo)
            _expoOrder = Order.ExpoOrders.FirstOrDefault()!;
    }

    private async Task Cancel()
    {
        var cancelOrder = await MessageDialogService.PromptConfirmAsync(Resources.ConfirmCancelOrder);
        // Declining stops here, so no request is sent and the dialog stays open.
        if (!cancelOrder)
            return;

        var request = new CancelOrder
        {
            Order = Order.Id
        };

        await StateService.CancelOrderAsync(request);

        MudDialog.CancelAll();
    }

    private async Task Print()
    {
        await PrintingService.PrintAsync(_expoOrder);
    }

    /// <summary>
    /// async void: exceptions from the recall call are not returned to the caller, so they are
    /// shown here instead.
    /// </summary>
    private async void Recall()
    {
        // Identifies the expo order by its own Id and its parent order's Id, and sends the current
        // station's number as Station.
        var request = new ExpoOrder
        {
            Id = _expoOrder.Id,
            Order = _expoOrder.Order.Id,
            Station = CurrentStation.Settings.Number
        };

        try
        {
            await StateService.RecallExpoOrderAsync(request);
        }
        catch (Exception ex)
        {
            await MessageDialogService.PromptErrorAsync(ex.Message);
            // Returning skips CancelAll, so the dialog stays open after the error is shown.
            return;
        }

        MudDialog.CancelAll();
    }

    private async void Release()
    {
        // Uses the same identifiers as a recall, plus Manual set to true to mark the release as
        // manual.
        var request = new ReleaseExpoOrder
        {
            Id = _expoOrder.Id,
            Order = _expoOrder.Order.Id,
            Station = CurrentStation.Settings.Number,
            Manual = true
        };

        try
        {
            await StateService.ReleaseExpoOrderAsync(request);
        }
        catch (Exception ex)
        {
            await MessageDialogService.PromptErrorAsync(ex.Message);
            return;
        }

        MudDialog.CancelAll();
    }
}
