/*
 * Lets the user delete database and log files, then restarts the application. PurgeAsync lists the
 * *.db files in the database directory and every file in the log directory, passes both lists to
 * PurgeDialog, and takes the selected paths from its result. Deleting system.db first requires
 * clearing the server registration. Then services are terminated, Serilog is closed when a log
 * file is selected, the files are deleted and the application restarts.
 */
using Dorroza.Application;
using Dorroza.Application.Initialization;
using Dorroza.Application.Restart;
using Dorroza.Shell.Constants;
using Dorroza.Shell.Dialogs.Sys;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Connection;
using Dorroza.Components.Device;
using Dorroza.IO;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace Dorroza.Shell.Handlers;

internal class PurgeHandler
    :   IPurgeHandler
{
    #region Constants

    private const string SystemDatabaseFileName = "system.db";

    #endregion Constants

    #region Fields

    private IApplicationDirectories _applicationDirectories;
    private IApplicationRestarter _applicationRestarter;
    private IDialogService _dialogService;
    private IFileSystem _fileSystem;
    private IInitializationService _initializationService;
    private IMessageDialogService _messageDialogService;
    private IServerCommunication _serverCommunication;
    private IWaitService _waitService;
    private ILogger<PurgeHandler> _logger;

    #endregion Fields

    #region Constructors

    public PurgeHandler(
            IApplicationDirectories applicationDirectories,
            IApplicationRestarter applicationRestarter,
            IDialogService dialogService,
            IFileSystem fileSystem,
            IInitializationService initializationService,
            IMessageDialogService messageDialogService,
            IServerCommunication serverCommunication,
            IWaitService waitService,
            ILogger<PurgeHandler> logger)
    {
        _applicationDirectories = applicationDirectories;
        _applicationRestarter = applicationRestarter;
        _dialogService = dialogService;
        _fileSystem = fileSystem;
        _initializationService = initializationService;
        _messageDialogService = messageDialogService;
        _serverCommunication = serverCommunication;
        _waitService = waitService;
        _logger = logger;
    }

    #endregion Constructors

    #region Methods

    public async Task PurgeAsync()
    {
        // A missing directory gives an empty list, so the dialog still opens with nothing to offer
        // for that directory.
        var databaseFiles = EnumerateFiles(_applicationDirectories.GetDatabase(), "*.db");
        var logFiles = EnumerateFiles(_applicationDirectories.GetLog(), "*");

        var parameters = new DialogParameters
        {
            [nameof(PurgeDialog.DatabaseFiles)] = databaseFiles,
            [nameof(PurgeDialog.LogFiles)] = logFiles,
        };

        var result = await (await _dialogService.ShowAsync<PurgeDialog>(
            null, parameters, DialogConstants.OptionsBlurred)).Result;

        // Nothing happens unless the dialog was confirmed and returned a sequence of strings. The
        // sequence is copied to a list because it is read several times below.
        if (result is null || result.Canceled || result.Data is not IEnumerable<string> filesToDelete)
            return;

        var toDelete = filesToDelete.ToList();

        if (toDelete.Count == 0)
            return;

        _logger.LogWarning("Purging {Count} file(s): {Files}.",
            toDelete.Count, string.Join(", ", toDelete.Select(Path.GetFileName)));

        // The match looks only at the file name and ignores case, so a path ending in System.DB
        // also counts. If clearing the registration fails, the user sees an error and nothing is
        // terminated or deleted.
        if (toDelete.Any(f => Path.GetFileName(f)
                .Equals(SystemDatabaseFileName, StringComparison.OrdinalIgnoreCase)))
        {
            _logger.LogWarning(
                    "system.db selected — clearing server registration.");

            if (!await ClearServerRegistrationAsync())
                return;
        }

        using var wait = await _waitService.StartWaitAsync(Resources.PurgingDatabase);

        _logger.LogWarning("Terminating services before purge.");
        // Services are terminated before any file is deleted, and the wait indicator stays up from
        // here until the method ends.
        await _initializationService.TerminateServicesAsync();

        // Contains compares whole path strings, so only paths identical to those listed from the
        // log directory cause Serilog's static logger to be flushed and closed before deletion.
        if (toDelete.Any(f => logFiles.Contains(f)))
            await Serilog.Log.CloseAndFlushAsync();

        foreach (var file in toDelete)
            _fileSystem.DeleteFile(file);

        await _applicationRestarter.RestartAsync();
    }

    /// <summary>
    /// Returns false, after a warning log and an error prompt, when the server call throws
    /// ServerCommunicationException. Other exceptions go to PurgeAsync's caller.
    /// </summary>
    private async Task<bool> ClearServerRegistrationAsync()
    {
        try
        {
            await _serverCommunication.ClearServerRegistrationAsync();
        }
        catch (ServerCommunicationException)
        {
            _logger.LogWarning("Communication error attempting to clear device registration.");
            await _messageDialogService.PromptErrorAsync(Resources.ClearServerRegistrationFailed);
            return false;
        }

        return true;
    }

    private List<string> EnumerateFiles(string directory, string pattern)
    {
        if (!Directory.Exists(directory))
            return new();

        return _fileSystem.EnumerateFiles(directory, pattern).ToList();
    }

    #endregion Methods
}
