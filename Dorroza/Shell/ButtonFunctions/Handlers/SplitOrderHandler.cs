/*
 * Opens the split order dialog for the current party view and waits for it to close. The party
 * comes from the validation helper and is passed to a full-screen, headerless MudBlazor dialog
 * under the Party parameter name. A null party returns false before any dialog opens.
 */
using Dorroza.Shell.Models.OrderViews;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.Views.Components.SplitOrder;
using MudBlazor;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class SplitOrderHandler : ButtonFunctionHandler {
    private readonly IDialogService _dialogService;
    private readonly IValidationHelper _validationHelper;

    public SplitOrderHandler(
        IDialogService dialogService,
        IValidationHelper validationHelper)
        : base("SplitOrder") {
        _dialogService = dialogService;
        _validationHelper = validationHelper;
    }

    protected override async Task<bool> InvokeAsync() {
        var party = _validationHelper.GetPartyView(true);
        if (party is null) {
            return false;
        }
        DialogOptions fullScreenOptions = new DialogOptions {
            FullScreen = true,
            NoHeader = true,
        };
        // The key must match the dialog component's parameter name, because MudBlazor assigns
        // dialog parameters by name.
        DialogParameters dialogParameters = new DialogParameters() {
            ["Party"] = party,
        };
        var t = _dialogService.Show<SplitOrderDialogComponent>("", dialogParameters, fullScreenOptions);
        // Make sure split order completes first
        await t.Result;
        // True is returned however the dialog was closed, because its result is awaited but not
        // inspected.
        return true;
    }
}
