/*
 * Performs one in-place upgrade. It extracts the archive into a staging folder under the upgrade
 * directory, then moves each top-level file and folder into the application root. Whatever it
 * displaces goes into a backup folder named after the current version. If a move fails, the
 * displaced items recorded so far are moved back and the exception is rethrown; on success the
 * staging folder is deleted and a restart is requested. Initialize sets the directory fields that
 * the later steps and both properties rely on.
 */
using Dorroza.Application.Restart;
using Dorroza.Application.Status;
using Dorroza.IO;
using Dorroza.IO.Compression;

namespace Dorroza.Application.Desktop.Upgrade;

internal class RunnerTask
{
    public RunnerTask(
        string archivePath,
        Version currentVersion,
        IZipFile zipFile,
        IApplicationDirectories applicationDirectories,
        IFileSystem fileSystem,
        IApplicationRestarter applicationRestarter,
        IApplicationStatusManager applicationStatus
    ) {
        _applicationDirectories = applicationDirectories;
        _applicationStatus = applicationStatus;
        _archivePath = archivePath;
        _currentVersion = currentVersion;
        _fileSystem = fileSystem;
        _applicationRestarter = applicationRestarter;
        _replacedFolders = [];
        _replacedFiles = [];
        _zipFile = zipFile;
    }

    /// <summary>
    /// Valid only after Run has called Initialize; before that both properties return null despite
    /// their non-null type.
    /// </summary>
    internal string BackupDirectory => _backupDirectory!;
    internal string SourceDirectory => _sourceDirectory!;

    internal void Run()
    {
        _applicationStatus.UpdateStatus(ApplicationStatus.ApplicationUpdating);

        Initialize();
        // Extraction overwrites existing entries. It runs outside the try, so an extraction
        // failure leaves the application root untouched and triggers no restore.
        _zipFile.ExtractToDirectory(_archivePath, _sourceDirectory!, true);

        try
        {
            ReplaceFilesAndFolders();
        }
        catch
        {
            // Rolls back only the items recorded as replaced, then rethrows; the staging folder is
            // left in place on this path.
            RestoreFilesAndFolders();
            throw;
        }

        Cleanup();
        // The returned task is not awaited here, so Run does not wait for the restart to finish.
        _applicationRestarter.RestartAsync();
    }

    private void Cleanup()
    {
        _fileSystem.DeleteDirectory(_sourceDirectory!, true);
    }

    /// <summary>
    /// The backup path is the upgrade directory plus the current version, so version 1.2.3 gives
    /// &lt;upgrade&gt;/1.2.3; an existing backup there is deleted and recreated empty. The staging
    /// path uses the archive name without its extension, so update.zip gives
    /// &lt;upgrade&gt;/update, and any leftover staging folder is removed so extraction starts
    /// empty.
    /// </summary>
    private void Initialize()
    {
        _backupDirectory = Path.Combine(
            _applicationDirectories.GetUpgrade(),
            _currentVersion.ToString()
        );

        if (_fileSystem.DirectoryExists(_backupDirectory))
        {
            _fileSystem.DeleteDirectory(_backupDirectory, true);
        }

        _fileSystem.CreateDirectory(_backupDirectory);

        var sourceDirectoryName = Path.GetFileNameWithoutExtension(_archivePath);
        _sourceDirectory = Path.Combine(
            _applicationDirectories.GetUpgrade(),
            sourceDirectoryName
        );

        if (_fileSystem.DirectoryExists(_sourceDirectory))
        {
            _fileSystem.DeleteDirectory(_sourceDirectory, true);
        }
    }

    /// <summary>
    /// Only top-level entries of the staging folder are moved. An existing folder is replaced as a
    /// whole, not merged, and files are handled before folders.
    /// </summary>
    private void ReplaceFilesAndFolders()
    {
        var sourceFiles = _fileSystem.EnumerateFiles(_sourceDirectory!);
        var sourceFolders = _fileSystem.EnumerateDirectories(_sourceDirectory!);
        var targetDirectory = _applicationDirectories.GetRoot();

        foreach (var sourceFile in sourceFiles)
        {
            // Any staged file whose path ends in appsettings.json is skipped, so the installed
            // settings file stays; the skipped file is deleted with the staging folder.
            if (sourceFile.EndsWith("appsettings.json"))
            {
                continue;
            }

            var fileName = Path.GetFileName(sourceFile);
            var targetFile = Path.Combine(targetDirectory, fileName);
            var backupFile = Path.Combine(_backupDirectory!, fileName);

            // The existing file is backed up and recorded before the new one moves in, so rollback
            // knows which names to restore. New files with no predecessor are not recorded and
            // stay in the root after a rollback.
            if (_fileSystem.FileExists(targetFile))
            {
                _fileSystem.MoveFile(targetFile, backupFile);
                _replacedFiles.Add(fileName);
            }

            _fileSystem.MoveFile(sourceFile, targetFile);
        }

        foreach (var sourceFolder in sourceFolders)
        {
            var folderName = Path.GetFileName(sourceFolder);
            var targetFolder = Path.Combine(targetDirectory, folderName);
            var backupFolder = Path.Combine(_backupDirectory!, folderName);

            if (_fileSystem.DirectoryExists(targetFolder))
            {
                _fileSystem.MoveDirectory(targetFolder, backupFolder);
                _replacedFolders.Add(folderName);
            }

            _fileSystem.MoveDirectory(sourceFolder, targetFolder);
        }
    }

    /// <summary>
    /// For each recorded name, whatever now sits at the target is deleted and the backup is moved
    /// back. Files are restored before folders, in the same order they were replaced.
    /// </summary>
    private void RestoreFilesAndFolders()
    {
        var targetDirectory = _applicationDirectories.GetRoot();

        foreach (var fileName in _replacedFiles)
        {
            var backupFile = Path.Combine(_backupDirectory!, fileName);
            var targetFile = Path.Combine(targetDirectory, fileName);

            if (_fileSystem.FileExists(targetFile))
            {
                _fileSystem.DeleteFile(targetFile);
            }

            _fileSystem.MoveFile(backupFile, targetFile);
        }

        foreach (var folderName in _replacedFolders)
        {
            var backupFolder = Path.Combine(_backupDirectory!, folderName);
            var targetFolder = Path.Combine(targetDirectory, folderName);

            if (_fileSystem.DirectoryExists(targetFolder))
            {
                _fileSystem.DeleteDirectory(targetFolder, true);
            }

            _fileSystem.MoveDirectory(backupFolder, targetFolder);
        }
    }

    private readonly IApplicationDirectories _applicationDirectories;
    private readonly IApplicationStatusManager _applicationStatus;
    private readonly string _archivePath;
    private string? _backupDirectory;
    private readonly Version _currentVersion;
    private readonly IFileSystem _fileSystem;
    private readonly IApplicationRestarter _applicationRestarter;
    /// <summary>
    /// These hold names, not full paths, of root entries moved into the backup folder; rollback
    /// combines them with the root and backup paths.
    /// </summary>
    private readonly List<string> _replacedFolders;
    private readonly List<string> _replacedFiles;
    private string? _sourceDirectory;
    private readonly IZipFile _zipFile;
}
