/*
 * Decides when the prediction service refreshes its items and durations, and tracks which of the
 * two need pulling. Server and leader change notifications, the service's Loaded event and the
 * dynamic-durations switch set flags under one lock and wake the refresh host. ProcessAsync asks
 * RefreshNeeded, takes and clears the flags under the lock, and runs the refresh outside it. When
 * the refresh fails, it merges the taken flags back.
 */
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Server;
using Dorroza.Data;
using Dorroza.Prediction.Site;
using Dorroza.Settings.Aggregators;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Prediction
{
    internal class PredictionRefreshTarget : IRefreshTarget
    {
        #region Fields

        /// <summary>
        /// The flag is set by notifications, retries and enablement, and cleared when ProcessAsync
        /// takes it; it is read and written under _lockObject.
        /// </summary>
        private Boolean _durationsChanged;
        private readonly IDynamicDurationAggregator _dynamicDurations;
        private Boolean _itemsChanged;
        private readonly Lock _lockObject;
        private readonly ILogger _logger;
        private readonly INotificationService _notificationService;
        private readonly IPredictionServiceInternal _predictionService;
        /// <summary>
        /// Once the service reports loaded this stays true, and RefreshNeeded refuses every pass
        /// until then.
        /// </summary>
        private Boolean _predictionsLoaded;
        private IRefreshHost _refreshHost;
        private readonly IServerCommunication _serverCommunication;
        private readonly UpgradeDataResetState _upgradeDataResetState;

        #endregion

        #region Constructors

        public PredictionRefreshTarget(IPredictionServiceInternal predictionService, IServerCommunication serverCommunication, INotificationService notificationService, IDynamicDurationAggregator dynamicDurations, UpgradeDataResetState upgradeDataResetState, ILogger<PredictionService> logger)
        {
            _dynamicDurations = dynamicDurations;
            _lockObject = new Lock();
            _logger = logger;
            _notificationService = notificationService;
            _predictionService = predictionService;
            _serverCommunication = serverCommunication;
            _upgradeDataResetState = upgradeDataResetState;
        }

        #endregion

        #region Methods

        public void Initialize(IRefreshHost refreshHost)
        {
            _serverCommunication.SubscribeNotification<DurationsChangedMessage>(Server_DurationsChanged);
            _serverCommunication.SubscribeNotification<ItemsChangedMessage>(Server_ItemsChanged);

            _notificationService.Subscribe<DurationsChangedMessage>(Leader_DurationsChanged);
            _notificationService.Subscribe<ItemsChangedMessage>(Leader_ItemsChanged);

            _refreshHost = refreshHost;

            _predictionService.Loaded += PredictionService_Loaded;

            // IsLoaded is read after subscribing to Loaded, so a load finishing in between is
            // still seen. The OR keeps a true that the handler already wrote.
            using (_lockObject.EnterScope())
            {
                _predictionsLoaded = _predictionsLoaded || _predictionService.IsLoaded;
            }

            _dynamicDurations.Changed += DynamicDurations_Changed;

            // When the feature is already on, both flags start set, so the first pass pulls both
            // sets.
            if (_dynamicDurations.IsEnabled)
            {
                SetChanged(true);
            }
        }

        public async Task<Boolean> ProcessAsync(RefreshContext context, CancellationToken cancellationToken)
        {
            Boolean itemsChanged;
            Boolean durationsChanged;
            Boolean success;

            // RefreshNeeded runs inside the lock because it can call SetChanged and reads both
            // flags.
            using (_lockObject.EnterScope())
            {
                if (!RefreshNeeded(context))
                {
                    return true;
                }

                // The flags are copied and cleared before the refresh, so a notification arriving
                // during it sets them again and is not lost.
                itemsChanged = _itemsChanged;
                durationsChanged = _durationsChanged;

                SetChanged(false);
            }

            success = await _predictionService.RefreshAsync(context, itemsChanged, durationsChanged, cancellationToken);

            // On failure, the taken flags are ORed back, keeping any that arrived meanwhile. For
            // example, items taken as true plus a durations notice during the refresh leave both
            // flags true for the next pass.
            if (!success)
            {
                using (_lockObject.EnterScope())
                {
                    _itemsChanged |= itemsChanged;
                    _durationsChanged |= durationsChanged;
                }
            }

            return success;
        }

        public void Terminate()
        {
        }

        /// <summary>
        /// Each of the four notification handlers marks one set changed under the lock, then wakes
        /// the host outside it. They differ only in source and flag.
        /// </summary>
        private void Leader_DurationsChanged(DurationsChangedMessage message)
        {
            _logger.LogDebug("Requesting refresh of durations due to leader change notification.");

            using (_lockObject.EnterScope())
            {
                _durationsChanged = true;
            }

            _refreshHost.Wake();
        }

        private void Leader_ItemsChanged(ItemsChangedMessage message)
        {
            _logger.LogDebug("Requesting refresh of items due to leader change notification.");

            using (_lockObject.EnterScope())
            {
                _itemsChanged = true;
            }

            _refreshHost.Wake();
        }

        private void PredictionService_Loaded()
        {
            using (_lockObject.EnterScope())
            {
                _predictionsLoaded = true;
            }

            _refreshHost.Wake();
        }

        /// <summary>
        /// The checks run in order: not loaded, feature disabled, no leader known, or an upgrade or
        /// data reset pending each give false. A leader also needs a server connection, and its
        /// Retry or ServerConnectionStatus triggers force both flags. A follower's LeaderChanged
        /// trigger forces both flags.
        /// </summary>
        private Boolean RefreshNeeded(RefreshContext context)
        {
            if (!_predictionsLoaded)
            {
                _logger.LogDebug("Not processing predictions refresh due to not loaded.");

                return false;
            }

            if (!_dynamicDurations.IsEnabled)
            {
                _logger.LogDebug("Not processing predictions refresh due to dynamic durations disabled.");

                return false;
            }

            if (!context.IsLeader.HasValue)
            {
                _logger.LogDebug("Not processing predictions refresh due to no leader.");

                return false;
            }

            // IsResetInProgress is the flag that PredictionDataResetTarget raises, so a data reset
            // blocks refreshes here.
            if (context.UpgradeRequired || _upgradeDataResetState.IsResetInProgress)
            {
                _logger.LogDebug("Not processing predictions refresh due to upgrade required.");

                return false;
            }

            if (context.IsLeader == true)
            {
                if (!context.IsServerConnected)
                {
                    _logger.LogDebug("Not processing predictions refresh due to no server connection.");

                    return false;
                }

                // A retried pass on the leader forces a full pull of both sets.
                if (context.Triggers.HasFlag(RefreshTriggers.Retry))
                {
                    if (context.IsServerConnected)
                    {
                        SetChanged(true);
                    }

                    return true;
                }

                if (context.Triggers.HasFlag(RefreshTriggers.ServerConnectionStatus))
                {
                    if (context.IsLeader == true)
                    {
                        SetChanged(true);
                    }

                    return true;
                }
            }
            else
            {
                // A follower forces a full pull whenever its leader changes.
                if (context.Triggers.HasFlag(RefreshTriggers.LeaderChanged))
                {
                    if (context.IsLeader == false)
                    {
                        SetChanged(true);
                    }

                    return true;
                }
            }

            // The initial pass runs with whatever flags are already set, without forcing both.
            if (context.Triggers.HasFlag(RefreshTriggers.Initial))
            {
                return true;
            }

            // For example, a connected leader with no matching trigger and only _itemsChanged set
            // returns true, and then refreshes items only.
            return _itemsChanged || _durationsChanged;
        }

        private void Server_DurationsChanged(DurationsChangedMessage message)
        {
            _logger.LogDebug("Requesting refresh of durations due to server change notification.");

            using (_lockObject.EnterScope())
            {
                _durationsChanged = true;
            }

            _refreshHost.Wake();
        }

        private void Server_ItemsChanged(ItemsChangedMessage message)
        {
            _logger.LogDebug("Requesting refresh of items due to server change notification.");

            using (_lockObject.EnterScope())
            {
                _itemsChanged = true;
            }

            _refreshHost.Wake();
        }

        /// <summary>
        /// This method does not take _lockObject itself. ProcessAsync, RefreshNeeded and
        /// DynamicDurations_Changed call it while holding the lock.
        /// </summary>
        private void SetChanged(Boolean changed)
        {
            _durationsChanged = changed;
            _itemsChanged = changed;
        }
        
        /// <summary>
        /// Enabling the feature sets both flags and wakes the host for a full pull. Disabling
        /// clears the flags, so nothing pending runs when the feature is later re-enabled without
        /// new changes.
        /// </summary>
        private void DynamicDurations_Changed(Boolean enabled)
        {
            using (_lockObject.EnterScope())
            {
                if (enabled)
                {
                    SetChanged(true);
                    _refreshHost.Wake();
                }
                else
                {
                    SetChanged(false);
                }
            }
        }
        #endregion
    }
}
