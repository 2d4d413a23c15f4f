/*
 * Rewinds the stored items and durations pull dates to a given time so that later refreshes fetch
 * data again from that point. It raises the shared reset flag, waits for settings, and returns
 * early when dynamic durations are off. PredictionRefreshTarget skips refreshes while that flag is
 * set, and this method does not clear it.
 */
using Dorroza.Prediction.Persistence;
using Dorroza.Settings;
using Dorroza.Settings.Aggregators;
using Dorroza.Upgrade;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Prediction
{
    internal class PredictionDataResetTarget : IUpgradeDataResetTarget
    {
        #region Fields

        private readonly IDynamicDurationAggregator _dynamicDurations;
        private readonly ILogger _logger;
        private readonly IPredictionRepository _repository;
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// This is the singleton instance that PredictionRefreshTarget also reads, so setting it
        /// here holds off refreshes there.
        /// </summary>
        private readonly UpgradeDataResetState _upgradeDataResetState;

        #endregion

        #region Constructors

        public PredictionDataResetTarget(IPredictionRepository repository, UpgradeDataResetState upgradeDataResetState, IDynamicDurationAggregator dynamicDurations, ISettingsService settingsService, ILogger<PredictionDataResetTarget> logger)
        {
            _dynamicDurations = dynamicDurations;
            _logger = logger;
            _repository = repository;
            _settingsService = settingsService;
            _upgradeDataResetState = upgradeDataResetState;
        }

        #endregion

        #region Methods

        public async Task ResetAsync(DateTimeOffset resetBefore, CancellationToken cancellationToken)
        {
            _logger.LogInformation("Resetting prediction data pull dates to {ResetBefore}.", resetBefore);

            // The flag is raised before the settings wait and the enabled check. Refreshes are
            // held off even when the method returns early or the wait is cancelled.
            _upgradeDataResetState.IsResetInProgress = true;

            // The setting is only known once settings are loaded; an upgrade can start before.
            await _settingsService.WaitForLoadAsync(cancellationToken);
            if (!_dynamicDurations.IsEnabled)
            {
                _logger.LogDebug("Skipping prediction data pull date reset because dynamic durations is disabled.");

                return;
            }

            // Items are rewound before durations; if the second call throws, only the item date
            // has moved. A date already before resetBefore is kept, so it is never moved forward.
            if (!(await _repository.GetItemsLastUpdatedAsync(cancellationToken) < resetBefore))
            {
                // A stored date later than or equal to resetBefore is replaced, and an equal one
                // is rewritten unchanged. For example, a date one hour after resetBefore becomes
                // resetBefore, while one an hour before it stays.
                await _repository.SetItemsLastUpdatedAsync(resetBefore);
            }
            if (!(await _repository.GetDurationsLastUpdatedAsync(cancellationToken) < resetBefore))
            {
                await _repository.SetDurationsLastUpdatedAsync(resetBefore);
            }

            _logger.LogDebug("Prediction data pull dates reset complete.");
        }

        #endregion
    }
}
