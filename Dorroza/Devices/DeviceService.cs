/*
 * Keeps in-memory lookups of device records and their registrations, keyed by device number, which
 * are loaded from the system repository at initialization and handed to the data synchronizer.
 * Entries from these lookups are turned into application Device views that merge per-device
 * settings, and into site records for outbound synchronization, which the repository's
 * last-updated times let callers pull incrementally. Device and registration change messages from
 * the leader or the server only flag the synchronizer for another refresh, while settings changes
 * and synchronizer changes are re-raised as DeviceChanged. InitializeAsync has to run before the
 * other members, since it resolves the settings provider they read. Purging removes soft-deleted
 * records older than a cutoff from both memory and the repository.
 */
using System.Collections.Concurrent;
using System.Net;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Dorroza.Authentication.Site;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Server;
using Dorroza.Data;
using Dorroza.Persistence.System;
using Dorroza.Collections;
using Dorroza.Application;
using Dorroza.Devices.Synchronization;
using Dorroza.Registration.Site;

namespace Dorroza.Devices;

/// <summary>
/// Implementation of <see cref="IDeviceServiceInternal"/> which controls devices.
/// </summary>
internal class DeviceService : IDeviceServiceInternal
{
    /// <summary>
    /// Keyed by device number. It holds soft-deleted devices too until PurgeAsync removes them, so
    /// DeviceCount includes them. The same instance is handed to the synchronizer in
    /// InitializeAsync.
    /// </summary>
    private readonly ConcurrentDictionary<int, Dorroza.Persistence.System.Device> _deviceLookup;
    /// <summary>
    /// Keyed by the number of the device each registration belongs to, so there is at most one
    /// registration per device. It is shared with the synchronizer, like the device lookup.
    /// </summary>
    private readonly Dictionary<int, DeviceRegistration> _deviceRegistrationLookup;
    private readonly int _hostDevice;
    private readonly ILogger<DeviceService> _logger;
    private readonly INotificationService _notificationService;
    private readonly ISystemRepository _repository;
    private readonly IServerCommunication _serverCommunication;
    private readonly IServiceProvider _serviceProvider;
    /// <summary>
    /// Resolved from the service provider in InitializeAsync rather than injected. ToDevice reads
    /// it, so GetDevice and GetDevices depend on InitializeAsync having run first.
    /// </summary>
    private IDeviceSettingsProvider _settingsProvider = null!;
    private readonly IDeviceDataSynchronizer _synchronizer;

    /// <inheritdoc/>
    public event Action<DeviceChange>? DeviceChanged;

    /// <inheritdoc/>
    public event Action? DevicesLoaded;

    /// <inheritdoc/>
    public int DeviceCount => _deviceLookup.Count;

    /// <inheritdoc/>
    public int RegistrationCount => _deviceRegistrationLookup.Count;

    /// <summary>
    /// Initializes a <see cref="DeviceService"/> class.
    /// </summary>
    /// <param name="repository">The <see cref="ISystemRepository"/>.</param>
    /// <param name="hostConfig">The <see cref="IDeviceHostConfigProperties"/>.</param>
    /// <param name="notificationService">A <see cref="INotificationService"/>.</param>
    /// <param name="serverCommunication">The <see cref="IServerCommunication"/>.</param>
    /// <param name="synchronizer">A <see cref="IDeviceDataSynchronizer"/>.</param>
    /// <param name="serviceProvider">The <see cref="IServiceProvider"/>.</param>
    /// <param name="logger">A logger.</param>
    public DeviceService(ISystemRepository repository, IDeviceHostConfigProperties hostConfig,
        INotificationService notificationService, IServerCommunication serverCommunication,
        IDeviceDataSynchronizer synchronizer, IServiceProvider serviceProvider, ILogger<DeviceService> logger)
    {
        _deviceLookup = new();
        _deviceRegistrationLookup = new();
        _hostDevice = hostConfig.Number;
        _logger = logger;
        _notificationService = notificationService;
        _repository = repository;
        _serverCommunication = serverCommunication;
        _serviceProvider = serviceProvider;
        _synchronizer = synchronizer;
    }

    /// <inheritdoc/>
    public Device? GetDevice(int id)
    {
        _deviceLookup.TryGetValue(id, out Dorroza.Persistence.System.Device? device);

        // An unknown id yields null, which DeviceValidator counts as an invalid device.
        return device != null ? ToDevice(device) : null;
    }

    /// <inheritdoc/>
    public List<Device> GetDevices()
    {
        // Builds a fresh view for every stored device, including soft-deleted ones, which are
        // marked through IsDeleted.
        return _deviceLookup.Values.Select(ToDevice).ToList();
    }

    /// <inheritdoc/>
    public async Task<RecordsWithTime<Dorroza.Authentication.Site.Device>> GetDevicesAsync(
        DateTimeOffset? updatedSince, CancellationToken cancellationToken)
    {
        DateTimeOffset? lastUpdated = await _repository.GetDevicesLastUpdatedAsync(cancellationToken);

        // Example: if the stored time is 10:00 and the caller asks for changes since 11:00,
        // nothing is fetched and 10:00 is returned. A null updatedSince never compares as later,
        // so it fetches all records. With no stored time, an empty list comes back with the
        // current time.
        if (lastUpdated == null || lastUpdated < updatedSince)
            return new([], lastUpdated ?? DateTimeOffset.Now);

        List<Dorroza.Persistence.System.Device> devices = await _repository.GetDevicesAsync(updatedSince, cancellationToken);

        // The time returned is the repository's last-updated time, not that of the newest record.
        // The caller can pass it back as updatedSince on the next pull.
        return new(devices.Select(ToRemoteDevice).ToList(), lastUpdated.Value);
    }

    /// <inheritdoc/>
    public async Task<RecordsWithTime<Dorroza.Registration.Site.Registration>> GetRegistrationsAsync(
        DateTimeOffset? updatedSince, CancellationToken cancellationToken)
    {
        // Same rules as GetDevicesAsync, applied to registrations and their own last-updated time.
        DateTimeOffset? lastUpdated = await _repository.GetDeviceRegistrationsLastUpdatedAsync(cancellationToken);

        if (lastUpdated == null || lastUpdated < updatedSince)
            return new([], lastUpdated ?? DateTimeOffset.Now);

        List<DeviceRegistration> registrations =
            await _repository.GetDeviceRegistrationsAsync(updatedSince, cancellationToken);

        return new(registrations.Select(ToRemoteRegistration).ToList(), lastUpdated.Value);
    }

    /// <inheritdoc/>
    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        _logger.LogDebug("Device service initializing.");

        // The repository is initialized before anything reads from it below.
        await _repository.InitializeAsync(cancellationToken);
        _settingsProvider = _serviceProvider.GetRequiredService<IDeviceSettingsProvider>();
        _settingsProvider.SettingsChanged += SettingsProvider_SettingsChanged;

        // Subscribed before records load. The handlers only set synchronizer flags, so a message
        // that arrives early just schedules a refresh.
        _notificationService.Subscribe<DeviceChangedMessage>(Leader_DeviceChanged);
        _notificationService.Subscribe<DeviceRegistrationsChangedMessage>(Leader_DeviceRegistrationsChanged);

        _serverCommunication.SubscribeNotification<DeviceChangedMessage>(Server_DeviceChanged);
        _serverCommunication.SubscribeNotification<DeviceRegistrationsChangedMessage>(Server_DeviceRegistrationsChanged);

        // The lookups are filled before being handed to the synchronizer, which checks their
        // content to decide whether a full synchronization runs now.
        await LoadExistingAsync(cancellationToken);

        await _synchronizer.InitializeAsync(_hostDevice, _deviceLookup, _deviceRegistrationLookup, cancellationToken);
        // Attached after the synchronizer's initialization, so changes from that first
        // synchronization are not forwarded here; only changes from later refreshes are.
        _synchronizer.DeviceChanged += (_, e) => { DeviceChanged?.Invoke(e); };

        _logger.LogDebug("Device service initialized.");
        // Raised once loading and any initial synchronization have finished.
        DevicesLoaded?.Invoke();
    }

    /// <inheritdoc/>
    public async Task PurgeAsync(DateTimeOffset deletedBefore, PurgeContext context,
        CancellationToken cancellationToken)
    {
        // Purging is skipped entirely while any peer is disconnected, so the records wait for a
        // later purge.
        if (!context.AllPeersConnected)
        {
            _logger.LogWarning("Not purging deleted devices since all peers are not connected.");

            return;
        }

        // A null Deleted never compares as earlier, so only devices soft-deleted before the cutoff
        // are picked. The array snapshot lets the loop remove entries from the lookup it was taken
        // from.
        Dorroza.Persistence.System.Device[] deletedDevices =
            _deviceLookup.Values.Where(i => i.Deleted < deletedBefore).ToArray();

        foreach (Dorroza.Persistence.System.Device device in deletedDevices)
        {
            _deviceLookup.Remove(device.Number);
            // The device's registration is dropped from memory along with it, whatever that
            // registration's own Deleted value is.
            _deviceRegistrationLookup.Remove(device.Number);

            await _repository.DeleteDeviceAsync(device.Number, cancellationToken);
        }

        // Runs after the device loop, so registrations already removed there are not picked again.
        DeviceRegistration[] deletedRegistrations =
            _deviceRegistrationLookup.Values.Where(i => i.Deleted < deletedBefore).ToArray();

        foreach (DeviceRegistration deletedRegistration in deletedRegistrations)
        {
            _deviceRegistrationLookup.Remove(deletedRegistration.Device);

            await _repository.DeleteDeviceRegistrationAsync(deletedRegistration.Device, cancellationToken);
        }
    }

    /// <inheritdoc/>
    public void Terminate() { }

    /// <inheritdoc/>
    public async Task UpdateDeviceConnectionToAsync(int deviceNumber, IPAddress address)
    {
        // The indexer throws KeyNotFoundException for a device number that is not in the lookup.
        Dorroza.Persistence.System.Device device = _deviceLookup[deviceNumber];
        // A single UTC time is used for both the in-memory record and the repository, so the two
        // match.
        DateTimeOffset time = DateTimeOffset.UtcNow;

        device.LastIPAddress = address;
        device.LastConnectionTo = time;
        await _repository.UpdateDeviceConnectionToAsync(device.Number, time, address);
    }

    /// <inheritdoc/>
    public async Task UpdateDeviceConnectionFromAsync(int deviceNumber, IPAddress address)
    {
        // Same steps as UpdateDeviceConnectionToAsync, but the time is stored in
        // LastConnectionFrom.
        Dorroza.Persistence.System.Device device = _deviceLookup[deviceNumber];
        DateTimeOffset time = DateTimeOffset.UtcNow;

        device.LastIPAddress = address;
        device.LastConnectionFrom = time;
        await _repository.UpdateDeviceConnectionFromAsync(device.Number, time, address);
    }

    /// <summary>
    /// Handles a device changed message from the leader.
    /// </summary>
    /// <param name="message">The received message.</param>
    private void Leader_DeviceChanged(DeviceChangedMessage message)
    {
        _logger.LogDebug("Received device changed notification for device {Device} from leader.", message.Device);

        // The message's device number is only logged; the whole device set is flagged for
        // synchronization.
        OnDeviceChanged();
    }

    /// <summary>
    /// Handles a registrations changed message from the leader.
    /// </summary>
    /// <param name="message">The received message.</param>
    private void Leader_DeviceRegistrationsChanged(DeviceRegistrationsChangedMessage message)
    {
        _logger.LogDebug("Received registration changed notification from leader.");

        OnDeviceRegistrationChanged();
    }

    /// <summary>
    /// Loads the local device database.
    /// </summary>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/>.</param>
    private async Task LoadExistingAsync(CancellationToken cancellationToken)
    {
        // A null updatedSince loads every stored device.
        List<Dorroza.Persistence.System.Device> devices =
            await _repository.GetDevicesAsync(null, cancellationToken);

        foreach (Dorroza.Persistence.System.Device device in devices)
        {
            // The hash check catches rows changed outside this code. A mismatched device is not
            // loaded and is also deleted from the repository.
            if (device.Verification == device.GenerateVerificationHash())
                _deviceLookup.Add(device.Number, device);
            else
            {
                _logger.LogError("Ignoring externally modified record for Device {Device}.", device.Number);

                await _repository.DeleteDeviceAsync(device.Number, cancellationToken);
            }
        }

        // Registrations are read only when at least one device row was read, and rows that failed
        // verification still count toward that.
        if (devices.Count > 0)
        {
            List<DeviceRegistration> registrations =
                await _repository.GetDeviceRegistrationsAsync(null, cancellationToken);

            foreach (DeviceRegistration registration in registrations)
            {
                // A mismatched registration is left out of memory but, unlike a device, stays in
                // the repository. Dictionary.Add throws if two registrations share a device
                // number.
                if (registration.Verification == registration.GenerateVerificationHash())
                    _deviceRegistrationLookup.Add(registration.Device, registration);
                else
                    _logger.LogError("Ignoring externally modified record for Device {Device}.", registration.Device);
            }
        }
    }

    /// <summary>
    /// Signals the database has changed.
    /// </summary>
    private void OnDeviceChanged()
    {
        // Only sets the Devices flag in the synchronizer and wakes its refresh host. The actual
        // synchronization happens on the next refresh.
        _synchronizer.OnDevicesChanged();
    }

    /// <summary>
    /// Signals the registrations have changed.
    /// </summary>
    private void OnDeviceRegistrationChanged()
    {
        // Sets the Registrations flag in the same way; the message content has no further effect.
        _synchronizer.OnDeviceRegistrationsChanged();
    }

    /// <summary>
    /// Handles a device changed message from the server.
    /// </summary>
    /// <param name="message">The received message.</param>
    private void Server_DeviceChanged(DeviceChangedMessage message)
    {
        _logger.LogDebug("Received device changed notification for device {Device} from server.", message.Device);

        OnDeviceChanged();
    }

    /// <summary>
    /// Handles a registrations changed message from the server.
    /// </summary>
    /// <param name="message">The received message.</param>
    private void Server_DeviceRegistrationsChanged(DeviceRegistrationsChangedMessage message)
    {
        _logger.LogDebug("Received registration changed notification from server.");

        OnDeviceRegistrationChanged();
    }

    /// <summary>
    /// Handles settings change.
    /// </summary>
    /// <param name="device">The device with changed settings.</param>
    private void SettingsProvider_SettingsChanged(int device)
    {
        // For a known device, the change is reported as Disabled when its settings say so.
        // Otherwise it is Updated, including when the device has no settings at all.
        if (_deviceLookup.ContainsKey(device))
        {
            // Can occur with settings change after locing the device
            if (_settingsProvider.GetSettings(device)?.Disabled ?? false)
                DeviceChanged?.Invoke(new(DeviceChangeType.Disabled, device));
            else
                DeviceChanged?.Invoke(new(DeviceChangeType.Updated, device));
        }
        else
            _logger.LogWarning("Settings changed for unknown device {Device}.", device);
    }

    /// <summary>
    /// Gets a <see cref="Device"/> of a <see cref="Dorroza.Persistence.System.Device"/>.
    /// </summary>
    /// <param name="device">The <see cref="Dorroza.Persistence.System.Device"/>.</param>
    /// <returns>The corresponding <see cref="Device"/>.</returns>
    private Device ToDevice(Dorroza.Persistence.System.Device device)
    {
        bool isRegistered;
        string? systemId;

        // A registration counts as registered only if it is not deleted, yet its SystemId is still
        // reported after deletion. A device with no registration gets false and null.
        if (_deviceRegistrationLookup.TryGetValue(device.Number, out DeviceRegistration? registration))
        {
            isRegistered = registration.Deleted == null;
            systemId = registration.SystemId;
        }
        else
        {
            isRegistered = false;
            systemId = null;
        }

        // Settings may be null. The IP fields then stay null, the flags are false and Name falls
        // back to the number, so device 7 is named "7".
        DeviceSettings? settings = _settingsProvider.GetSettings(device.Number);

        return new()
        {
            AuthCode = device.AuthCode,
            IPAddress = settings?.IPAddress,
            IsDeleted = device.Deleted != null,
            IsDisabled = settings?.Disabled ?? false,
            IsRegistered = isRegistered,
            LastConnectionFrom = device.LastConnectionFrom,
            LastConnectionTo = device.LastConnectionTo,
            LastIPAddress = device.LastIPAddress,
            LeaderPreferred = settings?.LeaderPreferred ?? false,
            Name = settings?.Name ?? device.Number.ToString(),
            Number = device.Number,
            Port = settings?.Port,
            SystemId = systemId,
            IPEndpoint = settings?.IPEndpoint
        };
    }

    /// <summary>
    /// Gets a <see cref="Dorroza.Authentication.Site.Device"/> of a <see cref="Dorroza.Persistence.System.Device"/>
    /// for outbound device synchronization.
    /// </summary>
    /// <param name="localDevice">The <see cref="Dorroza.Persistence.System.Device"/>.</param>
    /// <returns>The corresponding <see cref="Dorroza.Authentication.Site.Device"/>.</returns>
    private static Dorroza.Authentication.Site.Device ToRemoteDevice(Dorroza.Persistence.System.Device localDevice)
    {
        // Keeps the Deleted timestamp, so receivers can see soft deletions.
        return new()
        {
            AuthCode = localDevice.AuthCode,
            Deleted = localDevice.Deleted,
            Number = localDevice.Number,
            Updated = localDevice.Updated,
        };
    }

    /// <summary>
    /// Gets a <see cref="Registration.Site.Registration"/> of a
    /// <see cref="Persistence.System.DeviceRegistration"/> for outbound device synchronization.
    /// </summary>
    /// <param name="localRegistration">The <see cref="Persistence.System.DeviceRegistration"/>.</param>
    /// <returns>The corresponding <see cref="Registration.Site.Registration"/>.</returns>
    private static Dorroza.Registration.Site.Registration ToRemoteRegistration(DeviceRegistration localRegistration)
    {
        // The Deleted timestamp is reduced to a flag, while Updated is carried over for
        // incremental pulls.
        return new()
        {
            Device = localRegistration.Device,
            IsDeleted = localRegistration.Deleted != null,
            SystemId = localRegistration.SystemId,
            Updated = localRegistration.Updated
        };
    }
}
