/*
 * Closes a station through a user dialog: the station number is passed to StationCloseDialog as
 * its Station parameter, and the dialog is shown blurred with no title. The call completes only
 * after the dialog has closed.
 */
using Dorroza.Shell.Dialogs;
using MudBlazor;

namespace Dorroza.Shell.Handlers;

internal class CloseStationHandler
    :   ICloseStationHandler
{
    #region Fields

    private IDialogService _dialogService;

    #endregion Fields

    #region Constructors

    public CloseStationHandler(
            IDialogService dialogService)
    {
        _dialogService = dialogService;
    }

    #endregion Constructors

    #region Methods

    public async Task ExecuteAsync(int number)
    {
        var parameters = new DialogParameters
        {
            { nameof(StationCloseDialog.Station), number },
        };

        await (await _dialogService.ShowAsync<StationCloseDialog>(
                null,
                parameters,
                Constants.DialogConstants.OptionsBlurred)).Result;
    }

    #endregion Methods
}
