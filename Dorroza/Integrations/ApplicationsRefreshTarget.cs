using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Server;
using Dorroza.Data;
using Dorroza.Devices;
using Dorroza.Integrations.Site;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;

namespace Dorroza.Integrations;

/// <summary>
/// Decides when the applications list is refreshed and wakes the refresh host when the server, the
/// leader or the application service signals a change.
/// </summary>
internal class ApplicationsRefreshTarget : IRefreshTarget
{
    private readonly IApplicationServiceInternal _applicationService;
    private readonly Lock _lockObject;
    private readonly ILogger _logger;
    private readonly INotificationService _notificationService;
    private readonly IServerCommunication _serverCommunication;
    private readonly UpgradeDataResetState _upgradeDataResetState;

    private bool _applicationsLoaded;

    private IRefreshHost _refreshHost = null!;

    public ApplicationsRefreshTarget(IApplicationServiceInternal applicationService,
        IServerCommunication serverCommunication, INotificationService notificationService,
        UpgradeDataResetState upgradeDataResetState, ILogger<ApplicationService> logger)
    {
        _applicationService = applicationService;
        _lockObject = new Lock();
        _logger = logger;
        _notificationService = notificationService;
        _serverCommunication = serverCommunication;
        _upgradeDataResetState = upgradeDataResetState;
    }

    public void Initialize(IRefreshHost refreshHost)
    {
        _serverCommunication.SubscribeNotification<ApplicationsChangedMessage>(Server_ApplicationsChanged);
        _notificationService.Subscribe<ApplicationsChangedMessage>(Leader_ApplicationsChanged);

        _refreshHost = refreshHost;
        _applicationService.Loaded += ApplicationService_Loaded;
        // Captures a load that finished before the Loaded subscription above, so the target does
        // not wait for an event that already fired; the read only raises the flag, so a load in
        // between, caught by the handler, is kept.
        if (_applicationService.IsLoaded) _applicationsLoaded = true;

        _applicationService.RefreshNeeded += ApplicationService_RefreshNeeded;
    }

    public async Task<bool> ProcessAsync(RefreshContext context, CancellationToken cancellationToken)
    {
        // Only the decision runs under the lock; the refresh itself runs outside it, so handlers
        // that take the lock to wake the host are not blocked by a long fetch.
        using (_lockObject.EnterScope())
        {
            // Returning true when nothing is due reports success, so a skipped cycle is not
            // treated as a failed refresh.
            if (!RefreshNeeded(context)) return true;
        }

        return await _applicationService.RefreshApplicationsAsync(context, cancellationToken);
    }

    public void Terminate()
    {
        // Only the Loaded handler is removed here; the RefreshNeeded handler and both message
        // subscriptions made in Initialize stay attached.
        _applicationService.Loaded -= ApplicationService_Loaded;
    }

    private void ApplicationService_Loaded()
    {
        // Set under the lock so the flag read by RefreshNeeded sees the change before the host is
        // woken.
        using (_lockObject.EnterScope()) _applicationsLoaded = true;
        _refreshHost.Wake();
    }

    private void ApplicationService_RefreshNeeded()
    {
        _logger.LogDebug("Requesting refresh of applications due to new integration references.");
        using (_lockObject.EnterScope()) _refreshHost.Wake();
    }

    private void Leader_ApplicationsChanged(ApplicationsChangedMessage message)
    {
        _logger.LogDebug("Requesting refresh of applications due to leader change notification.");
        using (_lockObject.EnterScope()) _refreshHost.Wake();
    }

    private bool RefreshNeeded(RefreshContext context)
    {
        // No need to refresh if the data is not in the load state yet
        if (_applicationsLoaded == false)
        {
            _logger.LogDebug("Not processing applications refresh due to not loaded.");
            return false;
        }

        // No need to refresh if there's no leader
        if (context.IsLeader == null)
        {
            _logger.LogDebug("Not processing applications refresh due to no leader.");
            return false;
        }

        // No need to refresh if an upgrade is required or in progress
        if (context.UpgradeRequired || _upgradeDataResetState.IsResetInProgress)
        {
            _logger.LogDebug("Not processing applications refresh due to upgrade required.");
            return false;
        }

        // Different refresh triggers based on if we are the leader or not
        if (context.IsLeader.Value)
        {
            // We are leader, so we need the server
            if (context.IsServerConnected == false)
            {
                _logger.LogDebug("Not processing applications refresh due to no server connection.");
                return false;
            }

            // We are the leader, so we'll initialize and update as needed
            if ((context.Triggers & RefreshTriggers.Initial) != default)
                return true;

            if ((context.Triggers & RefreshTriggers.IsLeaderChanged) != default)
                return true;
        }
        else
        {
            // We are not the leader, so we'll just update as needed
            if ((context.Triggers & RefreshTriggers.LeaderChanged) != default)
                return true;
        }

        // Retry and Target apply to both roles, so a follower also refreshes on reattempts and
        // after any wake call.
        if ((context.Triggers & RefreshTriggers.Retry) != default)
            return true;

        if ((context.Triggers & RefreshTriggers.Target) != default)
            return true;

        return false;
    }

    private void Server_ApplicationsChanged(ApplicationsChangedMessage message)
    {
        _logger.LogDebug("Requesting refresh of applications due to server change notification.");
        using (_lockObject.EnterScope()) _refreshHost.Wake();
    }
}
