/*
 * Shows the order lookup dialog full screen and without a header, with an empty title and no
 * parameters, in response to its button.
 */
using System.Threading.Tasks;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Views.Components;
using Dorroza.Shell.Views.Components.LookupOrder;
using MudBlazor;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class LookupOrderHandler : ButtonFunctionHandler
{
    private readonly IDialogService _dialogService;
    
    public LookupOrderHandler(IDialogService dialogService) : base("LookupOrder")
    {
        _dialogService = dialogService;
    }

    protected override async Task<bool> InvokeAsync()
    {
        var options = new DialogOptions()
        {
            FullScreen = true,
            NoHeader = true
        };
        var parameters = new DialogParameters();
        // The handler waits for the dialog to close, discards its result and returns true whatever
        // the user did.
        await _dialogService.Show<LookupOrderDialogComponent>("", parameters, options).Result;
        return true;
    }
}
