using Dorroza.Prediction.Persistence;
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
        private readonly UpgradeDataResetState _upgradeDataResetState;

        #endregion

        #region Constructors

        public PredictionDataResetTarget(IPredictionRepository repository, UpgradeDataResetState upgradeDataResetState, IDynamicDurationAggregator dynamicDurations, ILogger<PredictionDataResetTarget> logger)
        {
            _dynamicDurations = dynamicDurations;
            _logger = logger;
            _repository = repository;
            _upgradeDataResetState = upgradeDataResetState;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rewinds the stored pull dates so the next refresh fetches everything changed since
        /// resetBefore.
        /// </summary>
        public async Task ResetAsync(DateTimeOffset resetBefore, CancellationToken cancellationToken)
        {
            _logger.LogInformation("Resetting prediction data pull dates to {ResetBefore}.", resetBefore);

            // Set before the enabled check so refreshes stay paused even when nothing is rewound;
            // nothing here clears it again.
            _upgradeDataResetState.IsResetInProgress = true;

            if (!_dynamicDurations.IsEnabled)
            {
                _logger.LogDebug("Skipping prediction data pull date reset because dynamic durations is disabled.");

                return;
            }

            // Items are rewound before durations; if the second call throws, only the item date
            // has moved.
            await _repository.SetItemsLastUpdatedAsync(resetBefore);
            await _repository.SetDurationsLastUpdatedAsync(resetBefore);

            _logger.LogDebug("Prediction data pull dates reset complete.");
        }

        #endregion
    }
}
