/*
 * Shows the order details dialog for one order and waits until it closes, refusing to open a
 * second dialog meanwhile.
 */
namespace Dorroza.Shell.Providers;

using Dorroza.Shell.Dialogs.OrderDetails;
using Dorroza.Shell.Dialogs;
using Dorroza.Shell.Constants;
using Dorroza.State;
using MudBlazor;

internal class OrderDetailsDialogProvider : IOrderDetailsDialogProvider
{
    private IDialogService _dialogService;
    private readonly IState _state;
    private IDialogReference? _dialogReference;

    public OrderDetailsDialogProvider(IDialogService dialogService, IState state)
    {
        _dialogService = dialogService;
        _state = state;
    }

    /// <summary>
    /// While a dialog is open, further calls return at once; the order looked up by id is passed to
    /// the dialog even when GetOrder returns null.
    /// </summary>
    public async Task OpenAsync(Guid id)
    {
        if (_dialogReference is not null)
            return;
        IOrder? order = _state.GetOrder(id);
        var parameters = new DialogParameters<OrderDetailsDialog>
        {
            { "Order", order }
        };
        _dialogReference = await _dialogService.ShowAsync<OrderDetailsDialog>(null, parameters, DialogConstants.OptionsBlurred);
        await _dialogReference.Result;
        // Cleared only after the dialog result completes, which lets the next call open a dialog
        // again.
        _dialogReference = null;
    }
}
