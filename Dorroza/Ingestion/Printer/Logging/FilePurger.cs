/*
 * Deletes files older than a given number of days from a directory, at most once per calendar day
 * per path, keeping each path's last purge time in memory. A file that fails to delete is logged
 * and skipped. A failure while listing is logged and ends the purge, which still returns true.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;
using Dorroza.IO;

namespace Dorroza.Ingestion.Printer.Logging
{
	class FilePurger : IFilePurger
	{
		public FilePurger(IFileSystem fileSystem, ILogger<FilePurger> logger)
		{
			_fileSystem = fileSystem;
			_logger = logger;
			_lastPurgeDates = new ConcurrentDictionary<string, DateTime>();
		}


		public bool Purge(string directoryPath, int daysOld = 7)
		{
			if (string.IsNullOrWhiteSpace(directoryPath) || !_fileSystem.DirectoryExists(directoryPath))
			{
				return false;
			}
			if (_lastPurgeDates.TryGetValue(directoryPath, out var lastPurge))
			{
				// Only the date part is compared, so a purge late one day does not block one early
				// the next day.
				if (lastPurge.Date == DateTime.Today)
				{
					return false;
				}
			}
			// The time is recorded before deleting, so a purge that fails still counts for today.
			_lastPurgeDates.AddOrUpdate(directoryPath, DateTime.Now, (key, oldValue) => DateTime.Now);
			var deletedCount = 0;
			_logger.LogDebug("Purging files older than {Days} days in '{Path}'.", daysOld, directoryPath);
			try
			{
				var cutoffDate = DateTime.Now.AddDays(-daysOld);
				var filesToDelete = _fileSystem.EnumerateFiles(directoryPath).Where(file => _fileSystem.GetCreationTime(file) < cutoffDate);
				foreach (var file in filesToDelete)
				{
					try
					{
						_fileSystem.DeleteFile(file);
						deletedCount++;
					}
					catch (Exception exception)
					{
						_logger.LogWarning(exception, "Failed to delete: {File}", file);
					}
				}
			}
			catch (Exception exception)
			{
				_logger.LogError(exception, "Error during purge in '{Path}'.", directoryPath);
			}
			_logger.LogDebug("Purged {Count} files from '{Path}'.", deletedCount, directoryPath);
			return true;
		}


		private readonly IFileSystem _fileSystem;
		private readonly ILogger<FilePurger> _logger;
		private readonly ConcurrentDictionary<string, DateTime> _lastPurgeDates;
	}
}
