/*
 * Decides when site info should be refreshed and runs the refresh through the site info service.
 * Server change notifications, leader change notifications and the service's Loaded event each
 * call Wake on the refresh host. ProcessAsync checks RefreshNeeded against the given context under
 * the lock and only then awaits the service. Initialize has to run before any wake, because it
 * stores the host that every handler uses.
 */
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Server;
using Dorroza.Data;
using Dorroza.Site;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Dorroza.SiteInfo;

/// <summary>
/// Handles refreshing site info.
/// </summary>
internal class SiteInfoRefreshTarget : IRefreshTarget
{
    /// <summary>
    /// Guards _siteInfoLoaded, which is shared between the Loaded handler and RefreshNeeded.
    /// </summary>
    private readonly Lock _lockObject;
    private readonly ILogger _logger;
    private readonly INotificationService _notificationService;
    /// <summary>
    /// Holds the host passed to Initialize; the notification handlers and the Loaded handler call
    /// Wake on it.
    /// </summary>
    private IRefreshHost _refreshHost = null!;
    private readonly IServerCommunication _serverCommunication;
    private bool _siteInfoLoaded;
    private readonly ISiteInfoServiceInternal _siteInfoService;

    public SiteInfoRefreshTarget(
        ISiteInfoServiceInternal siteInfoService,
        IServerCommunication serverCommunication,
        INotificationService notificationService,
        ILogger<SiteInfoService> logger)
    {
        _lockObject = new();
        _logger = logger;
        _notificationService = notificationService;
        _serverCommunication = serverCommunication;
        _siteInfoService = siteInfoService;
    }
    public void Initialize(IRefreshHost refreshHost)
    {
        _serverCommunication.SubscribeNotification<SiteInfoChangedMessage>(Server_SiteInfoChanged);
        _notificationService.Subscribe<SiteInfoChangedMessage>(Leader_SiteInfoChanged);
        _refreshHost = refreshHost;
        // The handler is attached before the current state is read, and the read only raises the
        // flag, so a load in between still sets the flag and wakes the host.
        _siteInfoService.Loaded += SiteInfoService_Loaded;
        if (_siteInfoService.IsLoaded)
        {
            _siteInfoLoaded = true;
        }
    }
    /// <summary>
    /// A skipped refresh reports true, the same as a success; otherwise the service's own result is
    /// returned. The lock scope ends before the await because its scope is a ref struct that cannot
    /// live across an await.
    /// </summary>
    public async Task<bool> ProcessAsync(RefreshContext context, CancellationToken cancellationToken)
    {
        using (_lockObject.EnterScope())
        {
            if (!RefreshNeeded(context)) return true;
        }
        return await _siteInfoService.RefreshSiteInfoAsync(context, cancellationToken);
    }
    public void Terminate()
    {
        _siteInfoService.Loaded -= SiteInfoService_Loaded;
    }
    private void SiteInfoService_Loaded()
    {
        using (_lockObject.EnterScope())
        {
            _siteInfoLoaded = true;
        }
        // Wake runs only after the flag has been set and the lock has been released.
        _refreshHost.Wake();
    }
    private void Leader_SiteInfoChanged(SiteInfoChangedMessage message)
    {
        _logger.LogDebug("Requesting refresh site info due to leader change notification.");

        using (_lockObject.EnterScope())
        {
            _refreshHost.Wake();
        }
    }
    /// <summary>
    /// The gates are checked in order: not loaded, no known leader, or a required upgrade each stop
    /// the refresh. A leader also needs a server connection and then refreshes on Retry or Target;
    /// a follower refreshes on LeaderChanged or Target. Either role then refreshes on
    /// ServerConnectionStatus or Initial. Example: a follower with only Initial set passes the
    /// gates, misses LeaderChanged and Target, and returns true at Initial; a leader with Retry but
    /// no server connection returns false.
    /// </summary>
    private bool RefreshNeeded(RefreshContext context)
    {
        if (!_siteInfoLoaded)
        {
            _logger.LogDebug("Not processing site info refresh due to not loaded.");
            return false;
        }
        if (!context.IsLeader.HasValue)
        {
            _logger.LogDebug("Not processing site info refresh due to no leader.");
            return false;
        }
        if (context.UpgradeRequired)
        {
            _logger.LogDebug("Not processing site info refresh due to upgrade required.");
            return false;
        }
        if (context.IsLeader.Value)
        {
            if (!context.IsServerConnected)
            {
                _logger.LogDebug("Not processing site info refresh due to no server connection.");
                return false;
            }
            if (context.Triggers.HasFlag(RefreshTriggers.Retry))
            {
                return true;
            }
            if (context.Triggers.HasFlag(RefreshTriggers.Target))
            {
                return true;
            }
        }
        else
        {
            // The leader is the master for all values; its change notices wake this device.
            if (context.Triggers.HasFlag(RefreshTriggers.LeaderChanged) || context.Triggers.HasFlag(RefreshTriggers.Target))
            {
                return true;
            }
        }
        if (context.Triggers.HasFlag(RefreshTriggers.ServerConnectionStatus))
        {
            return true;
        }
        if (context.Triggers.HasFlag(RefreshTriggers.Initial))
        {
            return true;
        }
        return false;
    }
    private void Server_SiteInfoChanged(SiteInfoChangedMessage message)
    {
        _logger.LogDebug("Requesting refresh of site info due to server change notification.");

        using (_lockObject.EnterScope())
        {
            _refreshHost.Wake();
        }
    }
}
