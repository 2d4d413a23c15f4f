/*
 * Shows the admin dialog, titled with the Admin resource and blurred, with empty parameters. It
 * awaits only the showing of the dialog, not its result, so it returns while the dialog is still
 * open.
 */
using Dorroza.Shell.Dialogs;
using MudBlazor;

namespace Dorroza.Shell.Handlers;

internal class OpenAdminDialogHandler
    :   IOpenAdminDialogHandler
{
    #region Fields

    protected readonly IDialogService _dialogService;

    #endregion Fields

    #region Constructors

    public OpenAdminDialogHandler(IDialogService dialogService)
    {
        _dialogService = dialogService;
    }

    #endregion Constructors

    #region Methods

    public async Task ExecuteAsync()
    {
        await _dialogService.ShowAsync<AdminDialog>(Resources.Admin, new DialogParameters(), Constants.DialogConstants.OptionsWithTitleBlurred);
    }

    #endregion Methods
}
