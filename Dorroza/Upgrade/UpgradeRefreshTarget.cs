/*
 * Checks the server for an upgrade as a refresh target, and starts it through the upgrade service
 * unless that version is already in progress. Checks run only on initial or target-specific
 * refresh triggers. Server notifications, messages from the notification service and the service's
 * UpgradeRequired event wake the refresh host so that a check follows. Initialize must run before
 * any of these handlers, since they use the host it stores.
 */
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Upgrade.Site;
using Dorroza.Upgrade.Server;
using System.Runtime.InteropServices;

namespace Dorroza.Upgrade;

internal class UpgradeRefreshTarget : IRefreshTarget
{
	private readonly IUpgradesServiceClient _upgradesServiceClient;
	private readonly IUpgradeServiceInternal _upgradeService;
	private readonly DeviceInfo _deviceInfo;
	private readonly IServerCommunication _serverCommunication;
	private readonly INotificationService _notificationService;
	private readonly ILogger _logger;
	private IRefreshHost _refreshHost;

	public UpgradeRefreshTarget(IUpgradesServiceClient upgradesServiceClient, IUpgradeServiceInternal upgradeService, IServerCommunication serverCommunication,
		INotificationService notificationService, IDeviceHostRuntimeProperties deviceHost, ILogger<UpgradeService> logger)
	{
		// The runtime identifier and host version describe this device to the server for the
		// upgrade lookup.
		_deviceInfo = new DeviceInfo(RuntimeInformation.RuntimeIdentifier, deviceHost.Version);
		_logger = logger;
		_notificationService = notificationService;
		_serverCommunication = serverCommunication;
		_upgradeService = upgradeService;
		_upgradesServiceClient = upgradesServiceClient;
	}

	public void Initialize(IRefreshHost refreshHost)
	{
		_refreshHost = refreshHost;
		_serverCommunication.SubscribeNotification<UpgradeAvailableMessage>(Server_UpgradeAvailable);
		_notificationService.Subscribe<UpgradeAvailableMessage>(Leader_UpgradeAvailable);
		_upgradeService.UpgradeRequired += UpgradeService_UpgradeRequired;
	}

	public async Task<bool> ProcessAsync(RefreshContext context, CancellationToken cancellationToken)
	{
		// A skipped check returns true, the same as a completed one.
		if (!CheckNeeded(context))
			return true;

		return await CheckAsync(cancellationToken);
	}

	public void Terminate()
	{
	}

	private async Task<bool> CheckAsync(CancellationToken cancellationToken)
	{
		_logger.LogTrace("Checking for upgrade.");
		UpgradeInfo? upgradeInfo;
		try
		{
			upgradeInfo = await _upgradesServiceClient.GetUpgradeAsync(_deviceInfo, cancellationToken);
		}
		catch (ServerCommunicationException ex)
		{
			if (ex.Result == ServerResult.NotAvailable)
				_logger.LogWarning("Communication issue obtaining upgrade details from server: {Message}", ex.Message);
			else
				_logger.LogAndReportError(ex, "Unexpected error obtaining upgrade details from server.");
			// Communication failures of any result return false, so the refresh is reported as not
			// done.
			return false;
		}

		if (upgradeInfo is null)
			_logger.LogDebug("No upgrade available.");
		else
		{
			var currentUpgrade = _upgradeService.ActiveUpgrade;
			if (currentUpgrade is not null && VersionsEqual(upgradeInfo.Version, currentUpgrade.Version))
				_logger.LogDebug("Already upgrading to {Version}.", upgradeInfo.Version);
			else
			{
				_logger.LogInformation("Upgrade available: {Version}", upgradeInfo.Version);
				_upgradeService.Upgrade(upgradeInfo);
			}
		}

		return true;
	}

	private static bool CheckNeeded(RefreshContext context)
	{
		if (context.Triggers.HasFlag(RefreshTriggers.Initial))
			return true;

		if (context.Triggers.HasFlag(RefreshTriggers.Target))
			return true;

		return false;
	}

	private void Leader_UpgradeAvailable(UpgradeAvailableMessage message) => _refreshHost.Wake();

	private void Server_UpgradeAvailable(UpgradeAvailableMessage message)
	{
		_refreshHost.Wake();
		// Server notifications are passed on through the notification service, while those
		// arriving from it only wake the host and are not broadcast again.
		_notificationService.Broadcast(message);
	}

	private void UpgradeService_UpgradeRequired()
	{
		// The host is woken only while no upgrade is active; with one in progress, the event does
		// nothing here.
		if (_upgradeService.Status == UpgradeStatus.None)
			_refreshHost.Wake();
	}

	private static bool VersionsEqual(Version version1, Version version2) => version1.Major == version2.Major && version1.Minor == version2.Minor && version1.Build == version2.Build;
}
