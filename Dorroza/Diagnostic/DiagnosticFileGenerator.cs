/*
 * Builds a diagnostic zip package and returns its path. GenerateAsync recreates a working folder
 * under the cache directory, has the process-dump and crash-report coordinators write into it,
 * then copies database files, logs and settings into it through filtered directory copies, and
 * finally zips the folder. The working folder is the state shared by every step, so zipping has to
 * come last. Only the two coordinator calls receive the cancellation token; copying and zipping
 * run to completion once started.
 */
using Dorroza.Application;
using Dorroza.IO;
using Dorroza.IO.Compression;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Diagnostic
{
    internal class DiagnosticFileGenerator : IDiagnosticFileGenerator
    {
        private readonly IApplicationDirectories _applicationDirectories;
        private readonly ICrashReportCoordinator _crashReportCoordinator;
        private readonly Dorroza.IO.IFileSystem _fileSystem;
        private readonly IProcessDumpCoordinator _processDumpCoordinator;
        private readonly IZipFile _zipFile;

        public DiagnosticFileGenerator(IProcessDumpCoordinator processDumpCoordinator, 
            ICrashReportCoordinator crashReportCoordinator, 
            IApplicationDirectories applicationDirectories, 
            IFileSystem fileSystem, 
            IZipFile zipFile)
        {
            _applicationDirectories = applicationDirectories;
            _crashReportCoordinator = crashReportCoordinator;
            _fileSystem = fileSystem;
            _processDumpCoordinator = processDumpCoordinator;
            _zipFile = zipFile;
        }

        public async Task<string> GenerateAsync(CancellationToken cancellationToken)
        {
            // Runs first because every later step writes into the folder it returns, and it
            // removes leftovers from any earlier package.
            var workingDirectory = CreateWorkingDirectory();
            await _processDumpCoordinator.GenerateAsync(workingDirectory, cancellationToken);
            await _crashReportCoordinator.CollectAsync(workingDirectory, cancellationToken);

            CopyDatabases(workingDirectory);
            CopyLogs(workingDirectory);
            CopySettings(workingDirectory);

            return CreateZipFile(workingDirectory);
        }

        private void CopyDatabases(string destinationDirectory)
        {
            var databaseDirectory = _applicationDirectories.GetDatabase();
            var destinationSubDirectory = Path.Combine(destinationDirectory, "data");
            // Keeps names ending in .db or .db-wal, compared case-insensitively (main.db,
            // main.db-wal), and drops any name containing trash anywhere, so trash.db and
            // old-trash.db-wal are left out.
            CopyDirectory(databaseDirectory, destinationSubDirectory, [".db", ".db-wal"], ["trash"]);
        }

        /// <summary>
        /// Copies each matching file from EnumerateFiles into destinationDirectory under the same
        /// name; the destination is created only when the source exists, so a missing source adds
        /// no empty folder to the package.
        /// </summary>
        private void CopyDirectory(string sourceDirectory, string destinationDirectory, string[] fileExtensionFilters, string[]? fileNamesToIgnore = null)
        {
            if (!_fileSystem.DirectoryExists(sourceDirectory))
            {
                return;
            }

            _fileSystem.CreateDirectory(destinationDirectory);

            var files = _fileSystem.EnumerateFiles(sourceDirectory);
            foreach (var file in files)
            {
                // Filtering uses the bare file name, so folder names in the path never match the
                // ignore list.
                var fileName = Path.GetFileName(file);
                if (ShouldCopyFile(fileName, fileExtensionFilters, fileNamesToIgnore))
                {
                    var destinationPath = Path.Combine(destinationDirectory, fileName);
                    
                    try
                    {
                        _fileSystem.CopyFile(file, destinationPath);
                    }
                    catch (FileNotFoundException)
                    {
                        // Ignore if the source file is unavailable; the remaining files are still collected.
                    }
                }
            }
        }

        private void CopyLogs(string destinationDirectory)
        {
            var logDirectory = _applicationDirectories.GetLog();
            var destinationSubDirectory = Path.Combine(destinationDirectory, "logs");
            // log*.txt is a wildcard filter: log-app.txt is taken, app.log and mylog.txt are not.
            CopyDirectory(logDirectory, destinationSubDirectory, ["log*.txt"]);

            var orderDirectory = Path.Combine(logDirectory, "orders");
            var ordersDestinationDirectory = Path.Combine(destinationSubDirectory, "orders");
            CopyDirectory(orderDirectory, ordersDestinationDirectory, ["*.json"]);

            var documentDirectory = Path.Combine(logDirectory, "documents");
            var documentsDestinationDirectory = Path.Combine(destinationSubDirectory, "documents");
            CopyDirectory(documentDirectory, documentsDestinationDirectory, ["*.json"]);

            var failedDocumentsDirectory = Path.Combine(documentDirectory, "failed");
            // A relative path; combined with destinationSubDirectory below it yields
            // logs/documents/failed inside the working folder.
            var failedDocumentsDestinationDirectory = Path.Combine("documents", "failed");
            CopyDirectory(failedDocumentsDirectory, Path.Combine(destinationSubDirectory, failedDocumentsDestinationDirectory), ["*.json"]);
        }

        private void CopySettings(string destinationDirectory)
        {
            var applicationDirectory = _applicationDirectories.GetRoot();

            var settingsFilename = Path.Combine(applicationDirectory, "appsettings.json");
            // The main settings file is copied unconditionally, while the development file below
            // is taken only when it exists.
            _fileSystem.CopyFile(settingsFilename, Path.Combine(destinationDirectory, "appsettings.json"));

            var settingsDevFilename = Path.Combine(applicationDirectory, "appsettings.Development.json");
            if (_fileSystem.FileExists(settingsDevFilename))
            {
                _fileSystem.CopyFile(settingsDevFilename, Path.Combine(destinationDirectory, "appsettings.Development.json"));
            }
        }

        private string CreateWorkingDirectory()
        {
            // The zip is written to the cache directory itself, so it lands beside this folder
            // rather than inside the folder being zipped.
            var workingDirectory = Path.Combine(_applicationDirectories.GetCacheDirectory(), "temp");
            if (_fileSystem.DirectoryExists(workingDirectory))
            {
                // If it already exists, delete it to ensure we always get a fresh package.
                _fileSystem.DeleteDirectory(workingDirectory, true);
            }

            _fileSystem.CreateDirectory(workingDirectory);

            return workingDirectory;
        }

        private string CreateZipFile(string sourceDirectory)
        {
            var diagnosticsDir = _applicationDirectories.GetCacheDirectory();
            // Seconds since the Unix epoch, giving a name of the form logs_<seconds>.zip.
            var unixTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var filename = $"logs_{unixTime}.zip";
            var diagnosticFilePath = Path.Combine(diagnosticsDir, filename);
            _zipFile.CreateFromDirectory(sourceDirectory, diagnosticFilePath);

            return diagnosticFilePath;
        }

        /// <summary>
        /// Ignore entries are checked first with case-sensitive substring tests and win over any
        /// filter; null filters accept everything, otherwise one matching filter is enough.
        /// </summary>
        private static bool ShouldCopyFile(string fileName, string[] fileExtensionFilters, string[]? fileNamesToIgnore)
        {
            if (fileNamesToIgnore != null && fileNamesToIgnore.Any(fileName.Contains))
            {
                return false;
            }

            if (fileExtensionFilters == null)
            {
                return true;
            }

            foreach (var filter in fileExtensionFilters)
            {
                if (filter.Contains('*'))
                {
                    // Convert wildcard pattern to regex pattern
                    string pattern = "^" + Regex.Escape(filter).Replace("\\*", ".*") + "$";
                    // Trace for log*.txt: Regex.Escape gives log\*\.txt, the replace turns \* into
                    // .*, so the pattern is ^log.*\.txt$, which matches LOG-app.TXT
                    // case-insensitively and rejects mylog.txt because of the ^ anchor.
                    if (Regex.IsMatch(fileName, pattern, RegexOptions.IgnoreCase))
                    {
                        return true;
                    }
                }

                // Runs for every filter, wildcard ones included; for .db it accepts main.db and
                // MAIN.DB.
                if (fileName.EndsWith(filter, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
