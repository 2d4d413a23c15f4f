/*
 * Brings the local device store in line with the remote device list and reports the changes made.
 * SynchronizeAsync does a full load when no last-updated time is stored and an incremental fetch
 * otherwise. Both paths read through GetDevicesAsync, from the server or from the leader peer,
 * then write each record to the repository and the shared devices dictionary. The new time is
 * stored only after every record is applied. A failed fetch or a repository exception therefore
 * leaves the old time, and the next run repeats the same window.
 */
using Dorroza.Authentication.Site;
using Dorroza.Collections;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Server.Connection;
using Dorroza.Devices.Peering;
using Dorroza.Logging;
using Dorroza.Persistence.System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ServerDevice = Dorroza.Authentication.Site.Device;

namespace Dorroza.Devices.Synchronization;

[System.Diagnostics.CodeAnalysis.SuppressMessage("Reliability", "CA2012:Use ValueTasks correctly", Justification = "Inappropriate")]
internal class DeviceSynchronizer : IDeviceSynchronizer
{
    private readonly IDevicesServiceClient _leaderClient;
    private readonly ILogger<DeviceService> _logger;
    private readonly ISystemRepository _repository;
    private readonly Server.IDevicesServiceClient _serverClient;
    /// <summary>
    /// ILeaderService is resolved from this provider on each fetch instead of being injected.
    /// </summary>
    private readonly IServiceProvider _serviceProvider;

    public DeviceSynchronizer(ISystemRepository repository, Server.IDevicesServiceClient serverClient, Peering.IDevicesServiceClient leaderClient, ILogger<DeviceService> logger, IServiceProvider serviceProvider)
    {
        _leaderClient = leaderClient;
        _logger = logger;
        _repository = repository;
        _serverClient = serverClient;
        _serviceProvider = serviceProvider;
    }

    /// <summary>
    /// Returns null when the fetch failed and an empty list when it succeeded with no changes, so
    /// callers can tell the two apart.
    /// </summary>
    public async Task<List<DeviceChange>?> SynchronizeAsync(ConcurrentDictionary<int, Persistence.System.Device> devices, CancellationToken cancellationToken)
    {
        var deviceChanges = new List<DeviceChange>();

        DateTimeOffset? devicesLastUpdated = await _repository.GetDevicesLastUpdatedAsync(cancellationToken);

        DateTimeOffset? updatedTime = devicesLastUpdated.HasValue ?
            await UpdateDevicesAsync(devicesLastUpdated.Value, devices, deviceChanges, cancellationToken) :
            await LoadDevicesAsync(devices, deviceChanges, cancellationToken);

        if (!updatedTime.HasValue)
        {
            return null;
        }

        // The stored time comes from the fetch result, not from when processing ended. On the
        // server path it is the moment the request was sent, so records changed during the request
        // are fetched again next run.
        await _repository.SetDevicesLastUpdatedAsync(updatedTime.Value);
        return deviceChanges;
    }

    private async Task AddAsync(ServerDevice remoteDevice, ConcurrentDictionary<int, Persistence.System.Device> devices, List<DeviceChange> changes, CancellationToken cancellationToken)
    {
        // The record is saved before it enters the dictionary, so a failed save leaves the
        // dictionary without it. The change uses the remote number, which ApplyUpdates has already
        // copied into the local record.
        var localDevice = new Persistence.System.Device();
        ApplyUpdates(remoteDevice, localDevice);
        await _repository.AddDeviceAsync(localDevice, cancellationToken);
        devices.Add(localDevice.Number, localDevice);
        changes.Add(new DeviceChange(DeviceChangeType.Added, remoteDevice.Number));
    }

    /// <summary>
    /// The verification hash is computed last so it covers the values just copied. Computed
    /// earlier, it would cover the old values.
    /// </summary>
    private static void ApplyUpdates(ServerDevice remoteDevice, Persistence.System.Device localDevice)
    {
        localDevice.AuthCode = remoteDevice.AuthCode;
        localDevice.Deleted = remoteDevice.Deleted;
        localDevice.Number = remoteDevice.Number;
        localDevice.Updated = remoteDevice.Updated;
        localDevice.Verification = localDevice.GenerateVerificationHash();
    }

    private async Task<RecordsWithTime<ServerDevice>?> GetDevicesAsync(DateTimeOffset? updatedSince, CancellationToken cancellationToken)
    {
        ILeaderService leaderService = _serviceProvider.GetRequiredService<ILeaderService>();

        (bool? isLeader, int? leaderDevice) = (leaderService.IsLeader, leaderService.LeaderDevice);

        RecordsWithTime<ServerDevice> devices;

        // A leader, or a device that does not yet know whether it is leader or which device
        // leads, reads from the server. Only a known follower with a known leader asks the leader peer.
        if (isLeader == true || isLeader == null || leaderDevice == null)
        {
            _logger.LogDebug("Getting devices from server.");
            // Taken before the request is sent, and paired with the records as the time
            // SynchronizeAsync later saves.
            var requested = DateTimeOffset.Now;

            try
            {
                devices = new RecordsWithTime<ServerDevice>(await _serverClient.GetDevicesAsync(updatedSince, cancellationToken), requested);
            }
            catch (ServerCommunicationException scex)
            {
                // NotAvailable is logged as a warning and every other server result is logged and
                // reported. Both return null, so no new time is saved.
                if (scex.Result == ServerResult.NotAvailable)
                {
                    _logger.LogWarning("Communication issue refreshing device list from server.");
                }
                else
                {
                    _logger.LogAndReportError(scex, "Unexpected error refreshing device list from server.");
                }

                return null;
            }
        }
        else
        {
            _logger.LogDebug("Getting devices from leader.");
            // The leader device is known here, as a null leader reads from the server above.
            int device = leaderDevice.Value;

            try
            {
                devices = await _leaderClient.GetDevicesAsync(device, updatedSince, cancellationToken);
            }
            catch (PeerCommunicationException pcex)
            {
                // Only PeerResult.Error is logged, and other peer results return null silently.
                // Exceptions of other types are not caught and propagate to the caller.
                if (pcex.Result == PeerResult.Error)
                {
                    _logger.LogError("Unexpected error obtaining devices from Peer {Peer}.", device);
                }

                return null;
            }
        }

        return devices;
    }

    private async Task<DateTimeOffset?> LoadDevicesAsync(ConcurrentDictionary<int, Persistence.System.Device> devices, List<DeviceChange> changes, CancellationToken cancellationToken)
    {
        // A null updatedSince requests the complete list, and every returned record is added,
        // including records already marked deleted.
        var result = await GetDevicesAsync(null, cancellationToken);

        if (result == null)
        {
            return null;
        }

        foreach (var device in result.Records)
        {
            await AddAsync(device, devices, changes, cancellationToken);
        }

        return result.Time;
    }

    private async Task UpdateDeviceAsync(ServerDevice remoteDevice, Persistence.System.Device localDevice, List<DeviceChange> changes, CancellationToken cancellationToken)
    {
        // A remotely deleted device stays in the store and dictionary with Deleted set. It yields
        // two changes in order: Deleted, then Updated.
        if (remoteDevice.Deleted != null)
        {
            changes.Add(new DeviceChange(DeviceChangeType.Deleted, localDevice.Number));
        }

        ApplyUpdates(remoteDevice, localDevice);
        _logger.LogDebug("Updating device {Device} from remote.", localDevice.Number);
        await _repository.UpdateDeviceAsync(localDevice, cancellationToken);
        changes.Add(new DeviceChange(DeviceChangeType.Updated, remoteDevice.Number));
    }

    private async Task<DateTimeOffset?> UpdateDevicesAsync(DateTimeOffset lastUpdated, ConcurrentDictionary<int, Persistence.System.Device> devices, List<DeviceChange> changes, CancellationToken cancellationToken)
    {
        var result = await GetDevicesAsync(lastUpdated, cancellationToken);

        if (result == null)
        {
            return null;
        }

        // Snapshot keyed by device number, taken once before the loop. ToDictionary throws if two
        // stored devices share a number.
        var localDeviceLookup = devices.Values.ToDictionary(i => i.Number);

        foreach (var device in result.Records)
        {
            if (localDeviceLookup.TryGetValue(device.Number, out var localDevice))
            {
                await UpdateDeviceAsync(device, localDevice, changes, cancellationToken);
            }
            else if (device.Deleted == null)
            {
                await AddAsync(device, devices, changes, cancellationToken);
            }
        }

        return result.Time;
    }
}
