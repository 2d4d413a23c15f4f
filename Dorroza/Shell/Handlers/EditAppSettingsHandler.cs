/*
 * Shows the configuration editor dialog and offers a restart once the dialog is confirmed. The
 * result tells the caller whether the dialog was confirmed. A null or canceled result returns
 * false without prompting, while declining the restart prompt still returns true.
 */
using Dorroza.Application.Restart;
using Dorroza.Components.Device;
using Dorroza.Shell.Constants;
using Dorroza.Shell.Dialogs;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace Dorroza.Shell.Handlers;

internal class EditAppSettingsHandler
    :   IEditAppSettingsHandler
{
    #region Fields

    private IDialogService _dialogService;
    private IMessageDialogService _messageDialogService;
    private IApplicationRestarter _applicationRestarter;
    private ILogger<EditAppSettingsHandler> _logger;

    #endregion Fields

    #region Constructors

    public EditAppSettingsHandler(
            IDialogService dialogService,
            IMessageDialogService messageDialogService,
            IApplicationRestarter applicationRestarter,
            ILogger<EditAppSettingsHandler> logger)
    {
        _dialogService = dialogService;
        _messageDialogService = messageDialogService;
        _applicationRestarter = applicationRestarter;
        _logger = logger;
    }

    #endregion Constructors

    #region Methods

    public async Task<bool> ExecuteAsync()
    {
        var result = await (await _dialogService.ShowAsync<ConfigurationEditorDialog>(
                Resources.EditConfiguration,
                DialogConstants.Options)).Result;

        if (result == null)
            return false;

        if (result.Canceled)
            return false;

        // The warning prompt uses the restart text as its confirm label. Only when it returns true
        // is the restart logged and requested; declining skips the restart, and the method still
        // reports success.
        if (await _messageDialogService.PromptWarningAsync(Resources.ConfigChangedRestart, null, null, Resources.Restart))
        {
            _logger.LogInformation("User initiated application restart via the edit configuration dialog.");
            await _applicationRestarter.RestartAsync();
        }

        return true;
    }

    #endregion Methods
}
