/*
 * Decides when settings must be pulled again and runs that pull for the refresh host. Change
 * messages from the leader or the server, and the settings service's Loaded event, make a refresh
 * due by setting _refreshDue and waking the host. ProcessAsync then checks the gates in
 * ProcessNeeded, asks ISettingsService to refresh, and on the leader rebroadcasts the changed type
 * names. _refreshDue, _settingsLoaded and _firstRefresh are shared between those callbacks and
 * ProcessAsync under _lockObject. Terminate detaches the Loaded handler.
 */
using Dorroza.Application;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Server;
using Dorroza.Data;
using Dorroza.Settings.Notification.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.Settings.Refresh
{
    internal class SettingsRefreshTarget : IRefreshTarget
    {
        private readonly ILogger<SettingsRefreshTarget> _logger;
        private readonly INotificationService _notificationService;
        /// <summary>
        /// Time from which the next refresh is due, null when nothing is pending; it starts at the
        /// device launch time, is set to now by change messages, the Loaded event and several
        /// triggers in ProcessNeeded, and is cleared only after a successful refresh.
        /// </summary>
        internal DateTimeOffset? RefreshDue => _refreshDue;
        private DateTimeOffset? _refreshDue;
        /// <summary>
        /// Stays true until a refresh succeeds; while it is true, a Target trigger does not ask the
        /// service to mark types for refresh.
        /// </summary>
        private bool _firstRefresh = true;
        private IRefreshHost? _refreshHost;
        private readonly Lock _lockObject = new();

        private bool _settingsLoaded;
        private readonly ISettingsService _settingsService;
        private readonly UpgradeDataResetState _upgradeDataResetState;

        public SettingsRefreshTarget(            
            ISettingsService settingsService,
            IServerCommunication serverCommunication,
            IDeviceHostRuntimeProperties hostDevice,
            INotificationService notificationService,
            UpgradeDataResetState upgradeDataResetState,
            ILogger<SettingsRefreshTarget> logger)
        {
            _logger = logger;
            _notificationService = notificationService;
            _refreshDue = hostDevice.LaunchedTime;
            _settingsService = settingsService;
            _upgradeDataResetState = upgradeDataResetState;

            // Messages from the leader and from the server both end up in OnSettingsChanged.
            notificationService.Subscribe<SettingsChangedMessage>(Leader_SettingsChanged);
            serverCommunication.SubscribeNotification<SettingsChangedMessage>(Server_SettingsChanged);
        }

        public void Initialize(
            IRefreshHost refreshHost)
        {
            // OnSettingsChanged and SettingsService_Loaded call Wake on this host, so it has to be
            // set before either of them fires.
            _refreshHost = refreshHost;
            // The handler is attached before IsLoaded is checked, and the flag is only ever raised,
            // never cleared, so a load that completes in between is not lost.
            _settingsService.Loaded += SettingsService_Loaded;
            if (_settingsService.IsLoaded)
            {
                _settingsLoaded = true;
            }
        }

        public async Task<bool> ProcessAsync(
            RefreshContext context,
            CancellationToken cancellationToken)
        {
            DateTimeOffset refreshDue;

            // ProcessNeeded runs under the lock because it can also write _refreshDue.
            using (_lockObject.EnterScope())
            {
                if (!ProcessNeeded(context))
                {
                    return true;
                }

                // The due time is captured inside the lock so that the remote pull in
                // ProcessCoreAsync runs outside it.
                refreshDue = _refreshDue!.Value;
            }

            bool refreshSucceeded = await ProcessCoreAsync(
                context,
                refreshDue,
                cancellationToken);

            // A failed pull leaves _refreshDue and _firstRefresh unchanged, so the next pass
            // retries with the same due time.
            if (refreshSucceeded)
            {
                using (_lockObject.EnterScope())
                {
                    // Clears the due time only if no change arrived while the pull ran. Example: a
                    // pull starts with 10:00, a message at 10:01 sets _refreshDue to 10:01, the
                    // values differ, so the refresh stays due and the next pass pulls again.
                    if (_refreshDue == refreshDue)
                    {
                        _refreshDue = null;
                    }

                    _firstRefresh = false;
                }
            }

            return refreshSucceeded;
        }

        public void Terminate()
        {
            _settingsService.Loaded -= SettingsService_Loaded;
        }

        private void Leader_SettingsChanged(SettingsChangedMessage message)
        {
            _logger.LogDebug(
                "Received settings change from leader.");

            OnSettingsChanged(message);
        }

        private void Notify(List<string> changedTypes)
        {
            SettingsChangedMessage notification = new(changedTypes);

            _notificationService.Broadcast(notification);
        }

        private void OnSettingsChanged(SettingsChangedMessage message)
        {
            foreach (string type in message.ChangedTypes)
            {
                _logger.LogInformation(
                    "Marking {Type} for refresh.",
                    type);

                _settingsService.MarkForRefresh(type);
            }

            using (_lockObject.EnterScope())
            {
                // Overwrites any pending due time with now, including one that is already set.
                _refreshDue = DateTimeOffset.Now;
            }

            _refreshHost!.Wake();
        }

        private async Task<bool> ProcessCoreAsync(
            RefreshContext context,
            DateTimeOffset refreshDue,
            CancellationToken cancellationToken)
        {
            _logger.LogDebug(
                "Processing settings refresh.");

            List<string> changedTypes = new();
            // True only when the triggers include Target and an earlier refresh has already
            // succeeded; the first pass and passes without Target send false.
            bool markForRefresh = context.Triggers.HasFlag(RefreshTriggers.Target) && !_firstRefresh;
            RefreshSettingsResult result = await _settingsService.RefreshSettingsAsync(refreshDue, markForRefresh, cancellationToken);

            foreach (string changedType in result.ChangedTypes)
            {
                changedTypes.Add(changedType);
            }

            // Only the leader rebroadcasts; a null IsLeader counts as not leader, and an empty
            // change list sends nothing.
            if (changedTypes.Count > 0 && context.IsLeader.GetValueOrDefault())
            {
                Notify(changedTypes);
            }

            // A single failed type makes the whole pass report failure, which keeps _refreshDue
            // set so the refresh is retried.
            return result.FailedCount == 0;
        }

        /// <summary>
        /// Checks its gates in order: settings loaded, a leader known, and no upgrade or data reset
        /// in progress. A leader then needs a server connection and runs on ServerConnectionStatus
        /// or IsLeaderChanged, a follower runs on LeaderChanged, and either runs on Initial or
        /// Target. The role-specific triggers also set _refreshDue to now when nothing is pending.
        /// Example: a leader without a server connection returns false even when Target is set.
        /// </summary>
        private bool ProcessNeeded(
            RefreshContext context)
        {
            if (!_settingsLoaded)
            {
                _logger.LogDebug(
                    "Not processing settings refresh due to settings not loaded.");

                return false;
            }

            if (context.IsLeader == null)
            {
                _logger.LogDebug(
                    "Not processing settings refresh due to no leader.");

                return false;
            }

            // A data reset in progress blocks refresh just as a required upgrade does, and logs
            // the same message.
            if (context.UpgradeRequired || _upgradeDataResetState.IsResetInProgress)
            {
                _logger.LogDebug(
                    "Not processing settings refresh due to upgrade required.");

                return false;
            }

            if (context.IsLeader.Value)
            {
                if (!context.IsServerConnected)
                {
                    _logger.LogDebug(
                        "Not processing settings refresh due to no server connection.");

                    return false;
                }

                if (context.Triggers.HasFlag(RefreshTriggers.ServerConnectionStatus))
                {
                    _refreshDue ??= DateTimeOffset.Now;

                    _logger.LogDebug(
                        "Processing settings refresh due to ServerConnectionStatus.");

                    return true;
                }

                if (context.Triggers.HasFlag(RefreshTriggers.IsLeaderChanged))
                {
                    _refreshDue ??= DateTimeOffset.Now;

                    _logger.LogDebug(
                        "Processing settings refresh due to IsLeaderChanged.");

                    return true;
                }
            }
            else
            {
                if (context.Triggers.HasFlag(RefreshTriggers.LeaderChanged))
                {
                    _refreshDue ??= DateTimeOffset.Now;

                    _logger.LogDebug(
                        "Processing settings refresh due to LeaderChanged.");

                    return true;
                }
            }

            if (context.Triggers.HasFlag(RefreshTriggers.Initial))
            {
                _logger.LogDebug(
                    "Processing settings refresh due to Initial.");

                return true;
            }

            if (context.Triggers.HasFlag(RefreshTriggers.Target))
            {
                _logger.LogDebug(
                   "Processing settings refresh due to Target.");

                return true;
            }

            return false;
        }

        private void Server_SettingsChanged(SettingsChangedMessage message)
        {
            _logger.LogDebug(
                "Received settings change from server.");

            OnSettingsChanged(message);
        }

        /// <summary>
        /// Raises _settingsLoaded, which ProcessNeeded requires, and makes a refresh due now.
        /// </summary>
        private void SettingsService_Loaded()
        {
            using (_lockObject.EnterScope())
            {
                _refreshDue = DateTimeOffset.Now;
                _settingsLoaded = true;
            }

            _refreshHost!.Wake();
        }
    }
}
