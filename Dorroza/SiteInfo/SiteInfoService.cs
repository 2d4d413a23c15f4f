/*
 * Keeps the site's record (brand, names, time zone, automation and guest-experience flags) cached
 * in memory, backed by the local system repository and refreshed from a remote provider.
 * InitializeAsync must run first: it initializes the repository, loads any stored record and marks
 * the service loaded. If nothing is stored, it waits for an Authorized status and then fetches in
 * the background. RefreshSiteInfoAsync persists each fetched record, replaces the cache and, when
 * a compared field differs, raises SiteInfoChanged; on the leader it also broadcasts to peers.
 */
namespace Dorroza.SiteInfo;

using Dorroza.Application;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Server;
using Dorroza.Data;
using Dorroza.Persistence.System;
using Dorroza.Site;
using Microsoft.Extensions.Logging;

internal class SiteInfoService : ISiteInfoServiceInternal, ISiteInfoService
{
    private readonly IDeviceHostConfigProperties _deviceHostConfigProperties;
    private readonly INotificationService _notificationService;
    private readonly IRemoteSiteInfoProvider _remoteProvider;
    private readonly ISystemRepository _repository;
    private SiteInfo? _siteInfo;
    private readonly IServerCommunication _serverCommunication;
    private readonly ILogger _logger;

    private bool _isLoaded;

    public SiteInfoService(ISystemRepository repository, IRemoteSiteInfoProvider remoteProvider, INotificationService notificationService, IDeviceHostConfigProperties deviceHostConfigProperties, IServerCommunication serverCommunication, ILogger<SiteInfoService> logger)
    {
        _deviceHostConfigProperties = deviceHostConfigProperties;
        _notificationService = notificationService;
        _remoteProvider = remoteProvider;
        _repository = repository;
        _serverCommunication = serverCommunication;
        _logger = logger;
    }

    public event Action? SiteInfoChanged;
    public event Action? Loaded;

    public bool IsLoaded =>
        _isLoaded;

    public SiteInformation? GetSiteInfo()
    {
        if (_siteInfo is null)
        {
            return null;
        }

        // A new object is built on each call, and SiteId comes from host configuration rather than
        // the cached record.
        return new SiteInformation
        {
            AutomationEnabled = _siteInfo.AutomationEnabled,
            BrandId = _siteInfo.BrandId,
            BrandName = _siteInfo.BrandName,
            GuestExperience = _siteInfo.GuestExperience,
            SiteId = _deviceHostConfigProperties.Site,
            SiteGuestFacingName = _siteInfo.SiteGuestFacingName,
            SiteName = _siteInfo.SiteName,
            TimeZone = _siteInfo.TimeZone
        };
    }

    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        _logger.LogDebug("Initializing site info service.");

        await _repository.InitializeAsync(cancellationToken);

        // load locally
        _siteInfo = await _repository.GetSiteInfoAsync(cancellationToken);

        // if local not found...
        if (_siteInfo is null)
        {
            // wait for server connection
            _serverCommunication.AuthenticationStatusChanged += OnAuthenticationStatusChanged;
        }

        // Loaded fires even when no record was stored, so IsLoaded means the local load finished,
        // not that GetSiteInfo will return data.
        OnLoaded();

        // Only a locally found record raises the event here; a record fetched later raises it
        // through ReportChanged.
        if (_siteInfo is not null)
        {
            SiteInfoChanged?.Invoke();
        }
    }

    private void OnAuthenticationStatusChanged(AuthenticationStatus status)
    {
        // A refresh may already have filled the cache, so later status changes do nothing.
        if (_siteInfo is not null)
        {
            return;
        }

        // if connected to server...
        if (status != AuthenticationStatus.Authorized)
        {
            return;
        }

        // load from server
        Task.Run(
            async () =>
            {
                try
                {
                    // NOTE: must run in background to prevent deadlocks when awaiting results from the server
                    var c = new RefreshContext(RefreshTriggers.None, true, null, null, false);
                    await RefreshSiteInfoAsync(c, CancellationToken.None);

                    // stop listening for connection
                    _serverCommunication.AuthenticationStatusChanged -= OnAuthenticationStatusChanged;
                }
                catch (Exception e)
                {
                    _logger.LogAndReportError(e, "Failed to get site info.");
                }
            });
    }

    private void OnLoaded()
    {
        _isLoaded = true;

        Loaded?.Invoke();
    }

    /// <summary>
    /// Reads the repository directly and bypasses the in-memory cache.
    /// </summary>
    public async Task<SiteInfo?> GetSiteInfoAsync(CancellationToken cancellationToken)
    {
        return await _repository.GetSiteInfoAsync(cancellationToken);
    }

    public async Task<bool> RefreshSiteInfoAsync(RefreshContext context, CancellationToken cancellationToken)
    {
        var siteInfo = await _remoteProvider.GetSiteInfoAsync(context, cancellationToken);
        if (siteInfo is null)
        {
            return false;
        }

        // The record is saved before the comparison, so storage is updated even when nothing
        // changed.
        await _repository.SaveSiteInfoAsync(siteInfo, cancellationToken);

        // check for changes
        var changed = IsChanged(siteInfo);
        _siteInfo = siteInfo;

        // if data changed...
        if (changed)
        {
            ReportChanged(context.IsLeader);
        }
        return true;
    }

    private bool IsChanged(SiteInfo siteInfo)
    {
        // An empty cache counts as a change, so the first fetched record always notifies.
        if (_siteInfo is null)
        {
            return true;
        }

        return _siteInfo.AutomationEnabled != siteInfo.AutomationEnabled
            || _siteInfo.GuestExperience != siteInfo.GuestExperience
            || _siteInfo.BrandId != siteInfo.BrandId
            || _siteInfo.SiteGuestFacingName != siteInfo.SiteGuestFacingName
            || _siteInfo.SiteName != siteInfo.SiteName
            || _siteInfo.BrandName != siteInfo.BrandName
            || _siteInfo.TimeZone != siteInfo.TimeZone;
    }

    private void ReportChanged(bool? isLeader)
    {
        // notify handlers
        SiteInfoChanged?.Invoke();

        // if running server...
        if (isLeader is true)
        {
            var notification = new SiteInfoChangedMessage();
            _notificationService.Broadcast(notification);
        }
    }
}
