/*
 * Holds at most one active upgrade and replaces it when a newer version is offered. Upgrade
 * rejects versions not above the host's, and any request while auto-upgrade is disabled.
 * Otherwise, under the lock, it stops the current upgrade before creating and starting the new
 * one. Status is derived from the active upgrade's download percent, RequireUpgrade raises its
 * event at most once, and Initialize hands the service to the peer monitor.
 */
using Dorroza.Upgrade.Peering;

namespace Dorroza.Upgrade;

internal class UpgradeService : IUpgradeServiceInternal
{
	private IActiveUpgradeInternal? _activeUpgrade;
	private readonly IActiveUpgradeFactory _activeUpgradeFactory;
	private readonly IDeviceHostRuntimeProperties _deviceHost;
	private readonly Lock _lockObject;
	private readonly ILogger _logger;
	private readonly IPeerMonitor _peerMonitor;
	private readonly UpgradeSettings _settings;
	private bool _upgradeRequired;

	public UpgradeService(UpgradeSettings settings, IActiveUpgradeFactory activeUpgradeFactory, IPeerMonitor peerMonitor, IDeviceHostRuntimeProperties deviceHost, ILogger<UpgradeService> logger)
	{
		_activeUpgradeFactory = activeUpgradeFactory;
		_deviceHost = deviceHost;
		_lockObject = new Lock();
		_logger = logger;
		_peerMonitor = peerMonitor;
		_settings = settings;
	}

	public IActiveUpgrade? ActiveUpgrade => _activeUpgrade;

	public bool IsUpgradeRequired => _upgradeRequired;

	/// <summary>
	/// The status is None with no active upgrade, Downloading below 100 percent and Complete at
	/// 100. The lock keeps this from reading an upgrade while it is being swapped out.
	/// </summary>
	public UpgradeStatus Status
	{
		get
		{
			using (_lockObject.EnterScope())
			{
				if (_activeUpgrade is null)
					return UpgradeStatus.None;

				if (_activeUpgrade.DownloadPercent < 100)
					return UpgradeStatus.Downloading;

				return UpgradeStatus.Complete;
			}
		}
	}

	public event Action? UpgradeRequired;

	public event Action? UpgradeStarting;

	public void Initialize() => _peerMonitor.Initialize(this);

	public void RequireUpgrade()
	{
		// The flag is never cleared, so later calls neither log nor raise the event.
		if (!_upgradeRequired)
		{
			_upgradeRequired = true;
			_logger.LogInformation("Upgrade required.");
			RaiseUpgradeRequired();
		}
	}

	public void Terminate()
	{
		using (_lockObject.EnterScope())
		{
			StopUpgrade();
		}
	}

	public void Upgrade(UpgradeInfo upgradeInfo)
	{
		// A result of zero or below means the offer is not newer than the running host, so it is
		// ignored.
		if (upgradeInfo.Version.CompareToLoose(_deviceHost.Version) <= 0)
		{
			_logger.LogWarning("Will not execute the upgrade because version {UpgradeVersion} is lower or equal than {CurrentVersion}", upgradeInfo.Version, _deviceHost.Version);
			return;
		}

		if (_settings.AutoUpgradeDisabled)
		{
			_logger.LogWarning("Not running upgrade due to auto upgrade disabled.");
			return;
		}

		using (_lockObject.EnterScope())
		{
			// Stopping first keeps a single background run; the old upgrade is dropped even if the
			// new one has the same version.
			StopUpgrade();
			StartUpgrade(upgradeInfo);
		}
	}

	private void RaiseUpgradeRequired()
	{
		// Handler exceptions are logged and reported, so they cannot break the RequireUpgrade or
		// StartUpgrade callers.
		try
		{
			UpgradeRequired?.Invoke();
		}
		catch (Exception ex)
		{
			_logger.LogAndReportError(ex, "Unexpected error reporting upgrade required.");
		}
	}

	private void RaiseUpgradeStarting()
	{
		try
		{
			UpgradeStarting?.Invoke();
		}
		catch (Exception ex)
		{
			_logger.LogAndReportError(ex, "Unexpected error reporting upgrade starting.");
		}
	}

	private void StartUpgrade(UpgradeInfo upgradeInfo)
	{
		// The new upgrade is stored before UpgradeStarting is raised, so handlers reading
		// ActiveUpgrade already see it; its background run begins only afterwards.
		_activeUpgrade = _activeUpgradeFactory.Create(upgradeInfo);
		_logger.LogTrace("Raising upgrade starting event.");
		RaiseUpgradeStarting();
		_logger.LogDebug("Starting {Version} upgrade.", upgradeInfo.Version);
		_activeUpgrade.Start();
		_logger.LogTrace("{Version} upgrade started.", upgradeInfo.Version);
	}

	private void StopUpgrade()
	{
		if (_activeUpgrade is not null)
		{
			_logger.LogDebug("Stopping {Version} upgrade.", _activeUpgrade.Version);
			_activeUpgrade.Stop();
			_logger.LogTrace("{Version} upgrade stopped.", _activeUpgrade.Version);
			_activeUpgrade = null;
		}
	}
}
