/*
 * Returns the device to an unconfigured state after the user confirms a warning. It can clear the
 * server registration, then stops services, deletes the database files, resets the stored settings
 * and restarts the application. The steps run in that order under a wait indicator. A declined
 * prompt or a failed registration clear returns false before anything local is touched. True is
 * returned only after the restart has been requested.
 */
namespace Dorroza.Shell.Handlers;

using Resources = Dorroza.Shell.Resources;
using Dorroza.Application.Restart;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Activation;
using Dorroza.Communication.Server.Connection;
using Dorroza.Components.Device;
using Dorroza.IO;

using ApplicationInitializationService = Dorroza.Application.Initialization.IInitializationService;
using Dorroza.Application;

internal class ResetDeviceHandler
    (   IMessageDialogService messageDialogService,
        IWaitService waitService,
        IApplicationRestarter applicationRestarter,
        ISettingsEditor settingsEditor,
        IApplicationDirectories applicationDirectories,
        IServerCommunication serverCommunication,
        ApplicationInitializationService initializationService,
        IFileSystem fileSystem,
        ILogger<ResetDeviceHandler> logger) : IResetDeviceHandler {
    private IMessageDialogService
        _messageDialogService = messageDialogService;

    private IWaitService _waitService = waitService;

    private IApplicationRestarter
        _applicationRestarter = applicationRestarter;

    private ISettingsEditor _settingsEditor = settingsEditor;

    private IApplicationDirectories
        _applicationDirectories = applicationDirectories;

    private IServerCommunication
        _serverCommunication = serverCommunication;

    private ApplicationInitializationService _initializationService = initializationService;
    private ILogger<ResetDeviceHandler> _logger = logger;
    private IFileSystem _fileSystem = fileSystem;

    /// <summary>
    /// When clearServerRegistration is false the server is not contacted, so the reset succeeds
    /// even without a connection.
    /// </summary>
    public async Task<bool> ResetDeviceAsync(bool clearServerRegistration) {
        if (!await _messageDialogService.PromptWarningAsync(Resources.ResetDeviceConfirmation)) {
            return false;
        }

        _logger.LogWarning("Resetting the device.");

        // The wait indicator is disposed whenever the method leaves, including the early return
        // after a failed registration clear.
        using var wait = await _waitService.StartWaitAsync(Resources.ResettingDevice);

        if (clearServerRegistration) {
            _logger.LogWarning("Clearing server registration.");
            if (!await ClearServerRegistrationAsync()) {
                return false;
            }
        }

        _logger.LogWarning("Terminating services.");
        // Runs before the deletion below, so services are stopped before their database files are
        // removed.
        await _initializationService.TerminateServicesAsync();

        var databaseDirectory = _applicationDirectories.GetDatabase();
        // Only files matching *.db are deleted; other files in the database directory stay.
        var files = _fileSystem.EnumerateFiles(databaseDirectory, "*.db");

        foreach (var file in files) {
            _logger.LogWarning("Deleting the file {FileName}.", file);
            _fileSystem.DeleteFile(file);
        }

        _logger.LogWarning("Resetting appsettings.");
        await _settingsEditor.SetSettingsAsync(Guid.Empty, 0);

        _logger.LogInformation("Restarting application due to device reset.");
        await _applicationRestarter.RestartAsync();

        return true;
    }

    /// <summary>
    /// Turns a ServerCommunicationException into an error prompt and a false result; any other
    /// exception propagates to ResetDeviceAsync's caller.
    /// </summary>
    private async Task<bool> ClearServerRegistrationAsync() {
        try {
            await _serverCommunication.ClearServerRegistrationAsync();
        } catch (ServerCommunicationException) {
            _logger.LogWarning("Communication error attempting to clear device registration");
            await _messageDialogService.PromptErrorAsync(Resources.ClearServerRegistrationFailed);
            return false;
        }

        return true;
    }
}
