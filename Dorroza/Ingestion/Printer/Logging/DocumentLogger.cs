/*
 * Saves an ingested printer document as a JSON file under the log directory's documents folder, or
 * under its failed subfolder when ingestion did not succeed, then purges old files in the
 * documents folder. Any exception from serializing, writing or purging is logged and reported
 * rather than thrown, so the caller's ingestion result is unaffected.
 */
using Microsoft.Extensions.Logging;
using Dorroza.Application;
using Dorroza.Logging;
using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Logging
{
	class DocumentLogger : IDocumentLogger
	{
		private const string _directory = "documents";

		public DocumentLogger(IDocumentSerializer documentSerializer, IApplicationDirectories applicationDirectories, IFilePurger filePurger, ILogger<PrinterIngestor> logger)
		{
			_applicationDirectories = applicationDirectories;
			_documentSerializer = documentSerializer;
			_filePurger = filePurger;
			_logger = logger;
		}


		public async Task LogDocumentAsync(Document document, bool ingestionSucceeded)
		{
			try
			{
				var serializedDocument = _documentSerializer.Serialize(document, true);
				await File.WriteAllTextAsync(GetFilePath(ingestionSucceeded), serializedDocument);
				// Purge is passed the documents folder, not the failed subfolder.
				_filePurger.Purge(Path.Combine(_applicationDirectories.GetLog(), _directory));
			}
			catch (Exception exception)
			{
				_logger.LogAndReportError(exception, "Unexpected error writing printer ingestion document.");
			}
		}


		private string GetFilePath(bool ingestionSucceeded)
		{
			var directory = Path.Combine(_applicationDirectories.GetLog(), _directory);
			if (!Directory.Exists(directory))
			{
				Directory.CreateDirectory(directory);
			}
			if (!ingestionSucceeded)
			{
				directory = Path.Combine(directory, "failed");
				if (!Directory.Exists(directory))
				{
					Directory.CreateDirectory(directory);
				}
			}
			var now = DateTime.Now;
			// The file is named by local time to the millisecond, and WriteAllTextAsync replaces
			// any file that already has that name.
			var filename = $"{now:yyyy-MM-dd_HH-mm-ss-fff}.json";
			return Path.Combine(directory, filename);
		}


		private readonly IApplicationDirectories _applicationDirectories;
		private readonly IDocumentSerializer _documentSerializer;
		private readonly IFilePurger _filePurger;
		private readonly ILogger _logger;
	}
}
