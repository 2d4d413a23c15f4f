/*
 * Saves each generated order as JSON, using default System.Text.Json options, to a file named by
 * local time to the millisecond under the log directory's orders folder, then purges old files
 * there. Any exception is logged and reported, never thrown to the caller.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Dorroza.Api.Order;
using Dorroza.Application;
using Dorroza.Logging;

namespace Dorroza.Ingestion.Printer.Logging
{
	class OrderLogger : IOrderLogger
	{
		private const string _directory = "orders";

		public OrderLogger(IApplicationDirectories applicationDirectories, IFilePurger filePurger, ILogger<PrinterIngestor> logger)
		{
			_applicationDirectories = applicationDirectories;
			_filePurger = filePurger;
			_logger = logger;
		}


		public async Task LogOrderAsync(NewOrderInternal order)
		{
			try
			{
				var serializedOrder = JsonSerializer.Serialize(order);
				await File.WriteAllTextAsync(GetFilePath(), serializedOrder);
				// This uses the purger's default age of seven days, and the purger skips a path it
				// already purged today.
				_filePurger.Purge(Path.Combine(_applicationDirectories.GetLog(), _directory));
			}
			catch (Exception exception)
			{
				_logger.LogAndReportError(exception, "Unexpected error writing printer ingestion order.");
			}
		}


		private string GetFilePath()
		{
			var directory = Path.Combine(_applicationDirectories.GetLog(), _directory);
			if (!Directory.Exists(directory))
			{
				Directory.CreateDirectory(directory);
			}
			var now = DateTime.Now;
			var filename = $"{now:yyyy-MM-dd_HH-mm-ss-fff}.json";
			return Path.Combine(directory, filename);
		}


		private readonly IApplicationDirectories _applicationDirectories;
		private readonly IFilePurger _filePurger;
		private readonly ILogger _logger;
	}
}
