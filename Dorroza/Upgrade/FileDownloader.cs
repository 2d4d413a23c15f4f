/*
 * Downloads an upgrade file into the upgrade directory. The directory is created if needed and
 * emptied, and the target name is built from the version plus the URL extension. The size is then
 * read with a HEAD request, and the body is fetched in 5 MiB ranged GETs into a ".part" file that
 * is renamed when complete. Server communication failures are retried every 30 seconds until
 * success or cancellation, and progress is exposed as a whole percent whose event fires only when
 * it changes.
 */
using System.Net.Http.Headers;

namespace Dorroza.Upgrade;

internal class FileDownloader : IFileDownloader
{
	private const int PartSize = 5 * 1024 * 1024;
	private const int RetryDelayMilliseconds = 30 * 1000;
	private readonly IServerConnection _connection;
	private readonly string _directory;
	private string _fileName;
	private readonly IFileStreamFactory _fileStreamFactory;
	private readonly IFileSystem _fileSystem;
	private readonly ILogger _logger;
	private readonly ITaskStatics _taskStatics;
	private byte _percent = 0;
	private readonly string _url;
	private readonly Version _version;

	public FileDownloader(string url, Version version, IServerConnectionFactory serverConnectionFactory, IApplicationDirectories directories, IFileSystem fileSystem, IFileStreamFactory fileStreamFactory, ITaskStatics taskStatics, ILogger logger)
	{
		_connection = serverConnectionFactory.CreateConnection(AuthorizationType.None);
		_directory = directories.GetUpgrade();
		_fileStreamFactory = fileStreamFactory;
		_fileSystem = fileSystem;
		_logger = logger;
		_url = url;
		_version = version;
		_taskStatics = taskStatics;
	}

	/// <summary>
	/// When set, the first ServerCommunicationException escapes instead of being retried.
	/// </summary>
	internal bool DisableRetry { get; set; }
	public byte Percent => _percent;

	public event Action? PercentChanged;

	public async Task<string> DownloadAsync(CancellationToken cancellationToken)
	{
		EnsureDirectory();
		// Clearing runs before the name is generated, so any file already in the directory,
		// including a partial ".part" file, is removed first.
		await ClearExistingAsync(cancellationToken);
		GenerateFileName();
		var filePath = await DownloadCoreAsync(cancellationToken);
		return filePath;
	}

	private async Task ClearExistingAsync(CancellationToken cancellationToken)
	{
		// An IOException only logs a warning and moves on to the next entry. Any other failure,
		// including access still denied after every retry, is reported and rethrown, which ends
		// the download.
		foreach (string file in _fileSystem.EnumerateFiles(_directory))
		{
			try
			{
				await TryDeleteWithRetryAsync(() => _fileSystem.DeleteFile(file), cancellationToken);
			}
			catch (IOException ex)
			{
				_logger.LogWarning("Failed to delete file {File}: {Message}", file, ex.Message);
			}
			catch (Exception ex)
			{
				_logger.LogAndReportError("Failed to delete file {File} after all retry attempts: {Message}", file, ex.Message);
				throw;
			}
		}
		foreach (string directory in _fileSystem.EnumerateDirectories(_directory))
		{
			try
			{
				await TryDeleteWithRetryAsync(() => _fileSystem.DeleteDirectory(directory, true), cancellationToken);
			}
			catch (IOException ex)
			{
				_logger.LogWarning("Failed to delete directory {Directory}: {Message}", directory, ex.Message);
			}
			catch (Exception ex)
			{
				_logger.LogAndReportError("Failed to delete directory {Directory} after all retry attempts: {Message}", directory, ex.Message);
				throw;
			}
		}
	}

	private async Task TryDeleteWithRetryAsync(Action deleteAction, CancellationToken cancellationToken)
	{
		int[] retryDelays = [5000, 10000, 20000];
		int attempt = 0;
		// Up to four tries are made: the first plus one per delay. The filter lets
		// UnauthorizedAccessException be retried only while a delay remains, so failures on tries
		// one to three wait 5, 10 and 20 seconds and a fourth failure propagates. Success breaks
		// out at once.
		while (attempt <= retryDelays.Length)
		{
			try
			{
				deleteAction();
				break;
			}
			catch (UnauthorizedAccessException) when (attempt < retryDelays.Length)
			{
				int delay = retryDelays[attempt];
				_logger.LogWarning("UnauthorizedAccessException while deleting. Attempt {Attempt} of {MaxAttempts}. Retrying in {DelayMs} ms...", attempt + 1, retryDelays.Length + 1, delay);
				await _taskStatics.Delay(retryDelays[attempt], cancellationToken);
			}
			attempt++;
		}
	}

	private void GenerateFileName()
	{
		_fileName = _version.ToString();
		var extension = Path.GetExtension(_url);
		if (extension is not null)
			_fileName += extension;
	}

	private async Task<string> DownloadCoreAsync(CancellationToken cancellationToken)
	{
		var filePath = Path.Combine(_directory, _fileName);
		var workingPath = filePath + ".part";

		var totalSize = await GetDownloadLengthAsync(cancellationToken);
		long downloaded = 0;
		using (var fileStream = _fileStreamFactory.Create(workingPath, FileMode.Create, FileAccess.Write))
		{
			// Example: a 12,582,912-byte file gives the ranges 0-5242879, 5242880-10485759 and
			// 10485760-12582911, reporting 41, 83 and 100 percent. The last end is clamped to
			// totalSize - 1 because range ends are inclusive.
			for (int start = 0; start < totalSize; start += PartSize)
			{
				long end = Math.Min(start + PartSize, totalSize) - 1;
				_logger.LogDebug("Downloading bytes {Start}-{End}", start, end);
				var response = await RequestUntilSuccessAsync(() => new HttpRequestMessage(HttpMethod.Get, _url) { Headers = { Range = new RangeHeaderValue(start, end) } }, cancellationToken);
				var content = await response.ReadAsByteArrayAsync(cancellationToken);
				await fileStream.WriteAsync(content, 0, content.Length, cancellationToken);
				downloaded += content.Length;
				UpdatePercent(downloaded, totalSize);
			}
		}
		// The final name appears only once every range is written and the stream is closed.
		_fileSystem.MoveFile(workingPath, filePath);
		return filePath;
	}

	private void EnsureDirectory()
	{
		if (!_fileSystem.DirectoryExists(_directory))
			_fileSystem.CreateDirectory(_directory);
	}

	private async Task<long> GetDownloadLengthAsync(CancellationToken cancellationToken)
	{
		var response = await RequestUntilSuccessAsync(() => new HttpRequestMessage(HttpMethod.Head, _url), cancellationToken);
		// The server must report a Content-Length for the HEAD request; without one, reading Value
		// throws.
		return response.Headers.ContentLength!.Value;
	}

	private async Task<HttpContent> RequestUntilSuccessAsync(Func<HttpRequestMessage> requestAction, CancellationToken cancellationToken)
	{
		while (true)
		{
			// A new request message is built for each attempt rather than resending the same one.
			var request = requestAction();
			try
			{
				var response = await _connection.MakeRawRequestAsync(request, cancellationToken);
				return response;
			}
			catch (ServerCommunicationException ex)
			{
				if (DisableRetry)
					throw;
				// NotAvailable is treated as an expected outage and only warned about, while other
				// results are reported as errors. Both are retried after the delay.
				if (ex.Result == ServerResult.NotAvailable)
					_logger.LogWarning("Communication issue downloading upgrade: {Message}", ex.Message);
				else
					_logger.LogAndReportError(ex, "Unexpected error downloading upgrade.");
			}
			await Task.Delay(RetryDelayMilliseconds, cancellationToken);
		}
	}

	private void UpdatePercent(long downloaded, long totalSize)
	{
		// The value is truncated rather than rounded, so 99.9 percent stays at 99 until the last
		// bytes arrive.
		var percent = (byte)(downloaded * 100d / totalSize);
		if (percent != _percent)
		{
			_percent = percent;
			PercentChanged?.Invoke();
		}
	}
}
