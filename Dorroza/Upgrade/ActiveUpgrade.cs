/*
 * Runs one upgrade in the background: it downloads the package, resets data pull dates on every
 * registered target, then hands the file to the upgrade runner when one exists. The work method is
 * given to a backgrounder at construction, so Start and Stop only control that background run.
 * Download progress, including its change event, is read straight from the file downloader.
 */
namespace Dorroza.Upgrade;

internal class ActiveUpgrade : IActiveUpgradeInternal
{
	private readonly IBackgrounder _backgrounder;
	private readonly DateTimeOffset _dataResetTime;
	private readonly IEnumerable<IUpgradeDataResetTarget> _dataResetTargets;
	private readonly IFileDownloader _fileDownloader;
	private readonly ILogger _logger;
	private readonly IUpgradeRunner? _upgradeRunner;
	private readonly Version _version;

	public ActiveUpgrade(Version version, DateTimeOffset dataResetTime, IEnumerable<IUpgradeDataResetTarget> dataResetTargets, IFileDownloader fileDownloader, IUpgradeRunner? upgradeRunner, IBackgrounderFactory backgrounderFactory, ILogger logger)
	{
		_backgrounder = backgrounderFactory.Create(RunAsync, logger);
		_dataResetTime = dataResetTime;
		_dataResetTargets = dataResetTargets;
		_fileDownloader = fileDownloader;
		_logger = logger;
		_upgradeRunner = upgradeRunner;
		_version = version;
	}

	public byte DownloadPercent => _fileDownloader.Percent;

	/// <summary>
	/// Subscriptions are forwarded to the downloader, so handlers are registered there and fire
	/// when its whole-number percent changes.
	/// </summary>
	public event Action? DownloadPercentChanged
	{
		add => _fileDownloader.PercentChanged += value;
		remove => _fileDownloader.PercentChanged -= value;
	}

	public Version Version => _version;

	public void Start() => _backgrounder.Start();

	public void Stop() => _backgrounder.Stop();

	/// <summary>
	/// The steps run in strict order, so a failed download ends the run before any data reset or
	/// runner call. Cancellation ends the run quietly; any other exception is logged and reported
	/// as critical instead of escaping to the backgrounder.
	/// </summary>
	internal async Task RunAsync(CancellationToken cancellationToken)
	{
		try
		{
			_logger.LogInformation("Downloading upgrade.");
			var upgradeFile = await _fileDownloader.DownloadAsync(cancellationToken);
			_logger.LogDebug("Upgrade downloaded.");

			await ResetDataAsync(cancellationToken);

			// With no runner registered, the run ends after the download and reset, and the
			// downloaded file stays in place.
			if (_upgradeRunner is not null)
			{
				_logger.LogDebug("Running upgrade.");
				await _upgradeRunner.UpgradeAsync(upgradeFile, cancellationToken);
			}
		}
		catch (OperationCanceledException)
		{
		}
		catch (Exception ex)
		{
			_logger.LogAndReportCritical(ex, "Unexpected exception in upgrade processing.");
		}
	}

	private async Task ResetDataAsync(CancellationToken cancellationToken)
	{
		_logger.LogInformation("Resetting data pull dates for upgrade (ResetBefore={ResetBefore}).", _dataResetTime);
		// Each target is reset on its own. An error in one is logged and the loop carries on with
		// the rest; a cancellation is swallowed here as well.
		foreach (var target in _dataResetTargets)
		{
			try
			{
				await target.ResetAsync(_dataResetTime, cancellationToken);
			}
			catch (OperationCanceledException)
			{
			}
			catch (Exception ex)
			{
				_logger.LogAndReportError(ex, "Unexpected error resetting data for upgrade.");
			}
		}
		_logger.LogDebug("Data pull dates reset complete.");
	}
}
