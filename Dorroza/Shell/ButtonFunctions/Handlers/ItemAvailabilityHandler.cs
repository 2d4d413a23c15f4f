/*
 * Opens the item availability dialog full screen and without a header when its button is pressed,
 * passing no parameters and an empty title.
 */
using System.Threading.Tasks;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Views.Components;
using Dorroza.Shell.Views.Components.ItemAvailability;
using MudBlazor;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class ItemAvailabilityHandler : ButtonFunctionHandler
{
    private readonly IDialogService _dialogService;
    
    public ItemAvailabilityHandler(IDialogService dialogService) : base("ItemAvailability")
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
        // Awaiting Result keeps the handler running until the dialog closes. The outcome is
        // ignored, and the press always counts as success.
        await _dialogService.Show<ItemAvailabilityDialogComponent>("", parameters, options).Result;
        return true;
    }
}
