/*
 * Handles the settings part of an upgrade data reset: it logs, raises the IsResetInProgress flag,
 * then has the repository rewind last-updated times to resetBefore.
 */
using Dorroza.Settings.Persistence;
using Dorroza.Upgrade;
using Microsoft.Extensions.Logging;

namespace Dorroza.Settings.Refresh
{
    internal class SettingsDataResetTarget : IUpgradeDataResetTarget
    {
        private readonly ILogger _logger;
        private readonly ISettingsRepository _repository;
        private readonly UpgradeDataResetState _upgradeDataResetState;

        public SettingsDataResetTarget(
            ISettingsRepository repository,
            UpgradeDataResetState upgradeDataResetState,
            ILogger<SettingsDataResetTarget> logger)
        {
            _logger = logger;
            _repository = repository;
            _upgradeDataResetState = upgradeDataResetState;
        }

        public async Task ResetAsync(DateTimeOffset resetBefore, CancellationToken cancellationToken)
        {
            _logger.LogInformation(
                "Resetting settings data pull dates to {ResetBefore}.",
                resetBefore);

            // Raised before the rewind starts; while it is true,
            // SettingsRefreshTarget.ProcessNeeded declines to refresh, and nothing in this class
            // clears it.
            _upgradeDataResetState.IsResetInProgress = true;

            // Moves the last-updated times of all types later than resetBefore back to it.
            await _repository.ResetAllLastUpdatedAsync(resetBefore, cancellationToken);

            _logger.LogDebug(
                "Settings data pull dates reset complete.");
        }
    }
}
