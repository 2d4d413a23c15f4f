using System.Collections.Concurrent;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Data;
using Dorroza.Persistence.System;
using Dorroza.Collections;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Authentication.Site;
using Dorroza.Registration.Site;

namespace Dorroza.Devices.Synchronization;

/// <summary>
/// Implementation of <see cref="IDeviceDataSynchronizer"/> which synchronizes device data.
/// </summary>
internal class DeviceDataSynchronizer : IDeviceDataSynchronizer
{
    private readonly IDeviceSynchronizer _deviceSynchronizer;
    private ConcurrentDictionary<int, Dorroza.Persistence.System.Device> _devices = null!;
    private bool _initialSynchronization = false;
    private readonly Lock _lockObject;
    private readonly ILogger<DeviceService> _logger;
    private readonly INotificationService _notificationService;
    private IRefreshHost? _refreshHost = null;
    private readonly IRegistrationSynchronizer _registrationSynchronizer;
    private Dictionary<int, DeviceRegistration> _registrations = null!;
    private readonly IServiceProvider _serviceProvider;
    private SynchronizationTargets _targets = SynchronizationTargets.None;
    private readonly UpgradeDataResetState _upgradeDataResetState;
    
    public event EventHandler<DeviceChange>? DeviceChanged;
    
    internal SynchronizationTargets Targets => _targets;

    /// <summary>
    /// Initializes a <see cref="DeviceDataSynchronizer"/> class.
    /// </summary>
    /// <param name="deviceSynchronizer">The <see cref="IDeviceSynchronizer"/>.</param>
    /// <param name="registrationSynchronizer">The <see cref="IRegistrationSynchronizer"/>.</param>
    /// <param name="notificationService">A <see cref="INotificationService"/>.</param>
    /// <param name="upgradeDataResetState">The <see cref="UpgradeDataResetState"/>.</param>
    /// <param name="logger">A logger.</param>
    public DeviceDataSynchronizer(IDeviceSynchronizer deviceSynchronizer,
        IRegistrationSynchronizer registrationSynchronizer, INotificationService notificationService,
        UpgradeDataResetState upgradeDataResetState, ILogger<DeviceService> logger, IServiceProvider serviceProvider)
    {
        _deviceSynchronizer = deviceSynchronizer;
        _lockObject = new();
        _logger = logger;
        _notificationService = notificationService;
        _registrationSynchronizer = registrationSynchronizer;
        _serviceProvider = serviceProvider;
        _upgradeDataResetState = upgradeDataResetState;
    }

    /// <inheritdoc/>
    public async Task InitializeAsync(int hostDeviceNumber, ConcurrentDictionary<int,
        Dorroza.Persistence.System.Device> devices, Dictionary<int, DeviceRegistration> registrations,
        CancellationToken cancellationToken)
    {
        _devices = devices;
        _registrations = registrations;

        // With no local devices, or without the host's own device, a full sync is attempted
        // straight away. Its result is ignored, and a failure leaves _initialSynchronization false
        // so later refreshes retry.
        if (devices.IsEmpty)
        {
            await ProcessAsync(SynchronizationTargets.All, cancellationToken);
        }
        else if (!devices.ContainsKey(hostDeviceNumber))
        {
            /* This can occur if the leader was restored from backup but its own device has not been synchronized
             * and has been deleted.
             */
            await ProcessAsync(SynchronizationTargets.All, cancellationToken);
        }
    }

    /// <inheritdoc/>
    void IRefreshTarget.Initialize(IRefreshHost refreshHost)
    {
        _refreshHost = refreshHost;
    }

    /// <inheritdoc/>
    public void OnDevicesChanged()
    {
        // The pending flags are merged under the lock, so a change that arrives during a refresh
        // is kept for the next refresh rather than lost.
        using (_lockObject.EnterScope())
            _targets |= SynchronizationTargets.Devices;

        _refreshHost?.Wake();
    }

    /// <inheritdoc/>
    public void OnDeviceRegistrationsChanged()
    {
        using (_lockObject.EnterScope())
            _targets |= SynchronizationTargets.Registrations;

        _refreshHost?.Wake();
    }

    /// <inheritdoc/>
    public async Task<bool> ProcessAsync(RefreshContext context, CancellationToken cancellationToken)
    {
        SynchronizationTargets targets = GetSynchronizationTargets(context);

        if (targets == SynchronizationTargets.None)
            return true;

        if (await ProcessAsync(targets, cancellationToken))
            return true;

        // On failure the attempted targets are put back into the pending set so that a later
        // refresh tries them again.
        using (_lockObject.EnterScope())
            _targets |= targets;

        return false;
    }

    /// <inheritdoc/>
    public void Terminate() { }

    /// <summary>
    /// Gets the targets for the refresh.
    /// </summary>
    /// <param name="context">A <see cref="RefreshContext"/>.</param>
    /// <returns>The <see cref="SynchronizationTargets"/> for the current refresh.</returns>
    private SynchronizationTargets GetSynchronizationTargets(RefreshContext context)
    {
        SynchronizationTargets targets = SynchronizationTargets.None;

        // Nothing syncs during an upgrade or a reset. Pending flags are left as they are in that
        // case.
        if (context.UpgradeRequired || _upgradeDataResetState.IsResetInProgress)
        {
            _logger.LogDebug("Not processing device synchronization due to upgrade required.");

            return SynchronizationTargets.None;
        }

        if (!_initialSynchronization)
        {
            // Before the first successful sync, a leader with no server connection waits. A
            // follower or undecided peer still tries a full sync.
            if (context.IsLeader == true && !context.IsServerConnected)
            {
                /* Server connection is required to resolve discrepancies if leader when when there is no database.
                 * This can occur with a first device, a lost database because the leader database does not
                 * get synchronized, the leader device has been deleted, or if a leader's device has not been
                 * synchronized before it has been deleted.
                 */
                _logger.LogDebug("Not processing device synchronization due to no server connection.");

                return SynchronizationTargets.None;
            }

            targets = SynchronizationTargets.All;
        }
        else if (context.IsLeader == null)
        {
            _logger.LogDebug("Not processing device synchronization due to no leader.");

            return SynchronizationTargets.None;
        }

        // When the server connects or disconnects, the leader does a full sync. Otherwise it only
        // handles the pending flags.
        if (context.IsLeader == true)
        {
            // Server has source-of-truth
            if (!context.IsServerConnected)
            {
                _logger.LogDebug("Not processing device synchronization due to no server connection.");

                return SynchronizationTargets.None;
            }

            if (context.Triggers.HasFlag(RefreshTriggers.ServerConnectionStatus))
            {
                targets = SynchronizationTargets.All;
            }
        }
        else if (context.IsLeader == false && context.Triggers.HasFlag(RefreshTriggers.LeaderChanged))
        {
            targets = SynchronizationTargets.All;
        }

        using (_lockObject.EnterScope())
        {
            // Pending flags are merged only on request triggers; only the flags this refresh
            // processes are cleared, so the rest wait for the request-triggered refresh.
            if (context.Triggers.HasFlag(RefreshTriggers.Target))
                targets |= _targets;

            _targets &= ~targets;
        }

        return targets;
    }

    /// <summary>
    /// Processes the refresh target.
    /// </summary>
    /// <param name="targets">The <see cref="SynchronizationTargets"/>.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/>.</param>
    /// <returns><code>True</code> to indicate processing occurred; otherwise, <code>false</code>.</returns>
    private async Task<bool> ProcessAsync(SynchronizationTargets targets, CancellationToken cancellationToken)
    {
        DeviceDataSynchronizeResult result = await ProcessCoreAsync(targets, cancellationToken);

        // Changes are reported even when the sync failed part-way, for example devices changed
        // before registrations failed.
        if (result.DeviceChanges.Count > 0)
            ReportChanges(result.DeviceChanges);

        if (result.Success)
        {
            _initialSynchronization = true;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Processes the refresh target.
    /// </summary>
    /// <param name="targets">The <see cref="SynchronizationTargets"/>.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/>.</param>
    /// <returns>A <see cref="DeviceDataSynchronizeResult"/>.</returns>
    private async Task<DeviceDataSynchronizeResult> ProcessCoreAsync(SynchronizationTargets targets,
        CancellationToken cancellationToken)
    {
        _logger.LogDebug("Synchronizing device data.");

        List<DeviceChange> deviceChanges;

        if (targets.HasFlag(SynchronizationTargets.Devices))
        {
            List<DeviceChange>? changes = await _deviceSynchronizer.SynchronizeAsync(_devices, cancellationToken);

            // A null result or a cancellation counts as failure. Device changes from this pass are
            // dropped.
            if (changes == null || cancellationToken.IsCancellationRequested)
                return new(false, []);

            deviceChanges = changes;
        }
        else
            deviceChanges = [];

        if (targets.HasFlag(SynchronizationTargets.Registrations))
        {
            List<int>? changedRegistrations =
                await _registrationSynchronizer.SynchronizeAsync(_registrations, cancellationToken);

            if (changedRegistrations == null || cancellationToken.IsCancellationRequested)
                return new(false, deviceChanges);

            foreach (int deviceNumber in changedRegistrations)
            {
                // First throws if a registration names a device that is not in the lookup.
                Dorroza.Persistence.System.Device device = _devices.Values.First(i => i.Number == deviceNumber);

                deviceChanges.Add(new(DeviceChangeType.Registered, device.Number));
            }
        }

        return new(true, deviceChanges);
    }

    /// <summary>
    /// Reports changes made during synchronization.
    /// </summary>
    /// <param name="changes">The list of <see cref="DeviceChange"/> instances.</param>
    private void ReportChanges(List<DeviceChange> changes)
    {
        int? registrationDevice = null;
        int? deviceNumber = null;

        // Only the last device number of each kind is kept, so at most one message of each type is
        // broadcast.
        foreach (DeviceChange change in changes)
        {
            DeviceChanged?.Invoke(this, change);

            if (change.Type == DeviceChangeType.Registered)
                registrationDevice = change.Device;
            else
                deviceNumber = change.Device;
        }

        // Broadcast local changes which did not originate from the server
        ILeaderService leaderService = _serviceProvider.GetRequiredService<ILeaderService>();

        // Only the leader broadcasts to peers. Followers apply changes without re-announcing them.
        if (leaderService.IsLeader == true)
        {
            if (registrationDevice != null)
            {
                DeviceRegistrationsChangedMessage message = new();

                _notificationService.Broadcast(message);
            }

            if (deviceNumber != null)
            {
                DeviceChangedMessage message = new(deviceNumber.Value);

                _notificationService.Broadcast(message);
            }
        }
    }
}
