using Microsoft.Extensions.Logging;
using Dorroza.Persistence.System;
using Dorroza.Upgrade;

namespace Dorroza.Devices;

/// <summary>
/// Implementation of <see cref="IUpgradeDataResetTarget"/> which resets data pull dates.
/// </summary>
internal class DeviceDataResetTarget : IUpgradeDataResetTarget
{
    private readonly ILogger _logger;
    private readonly ISystemRepository _repository;
    private readonly UpgradeDataResetState _upgradeDataResetState;

    /// <summary>
    /// Initializes a <see cref="DeviceDataResetTarget"/> class.
    /// </summary>
    /// <param name="repository">The <see cref="ISystemRepository"/>.</param>
    /// <param name="upgradeDataResetState">The <see cref="UpgradeDataResetState"/>.</param>
    /// <param name="logger">A logger.</param>
    public DeviceDataResetTarget(ISystemRepository repository, UpgradeDataResetState upgradeDataResetState,
        ILogger<DeviceDataResetTarget> logger)
    {
        _logger = logger;
        _repository = repository;
        _upgradeDataResetState = upgradeDataResetState;
    }

    /// <inheritdoc/>
    public async Task ResetAsync(DateTimeOffset resetBefore, CancellationToken cancellationToken)
    {
        _logger.LogInformation("Resetting device data pull dates to {ResetBefore}.", resetBefore);

        // Raised before the dates are rewound so the synchronizer stops processing while they
        // change. Nothing here clears the flag again.
        _upgradeDataResetState.IsResetInProgress = true;

        // Rewinding the last-updated times makes the next pull request everything changed since
        // resetBefore instead of only newer records. A time already before resetBefore is kept,
        // so it is never moved forward.
        if (!(await _repository.GetDevicesLastUpdatedAsync(cancellationToken) < resetBefore))
            await _repository.SetDevicesLastUpdatedAsync(resetBefore);
        if (!(await _repository.GetDeviceRegistrationsLastUpdatedAsync(cancellationToken) < resetBefore))
            await _repository.SetDeviceRegistrationsLastUpdatedAsync(resetBefore);

        await ResetApplicationUpdatedTimesAsync(resetBefore, cancellationToken);

        _logger.LogDebug("Device data pull dates reset complete.");
    }

    /// <summary>
    /// Finds and resets the times for last application updated.
    /// </summary>
    /// <param name="resetBefore">The time to reset data.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/>.</param>
    private async Task ResetApplicationUpdatedTimesAsync(DateTimeOffset resetBefore, CancellationToken cancellationToken)
    {
        IEnumerable<Dorroza.Persistence.System.Application> applications =
            await _repository.GetApplicationsAsync(cancellationToken);

        // Every application later than resetBefore gets that time, so none keeps a pull date later
        // than the device data.
        foreach (Dorroza.Persistence.System.Application i in applications.Where(i => i.Updated > resetBefore))
        {
            i.Updated = resetBefore;
            i.Verification = i.GenerateVerificationHash();

            await _repository.UpdateApplicationAsync(i, cancellationToken);
        }
    }
}
