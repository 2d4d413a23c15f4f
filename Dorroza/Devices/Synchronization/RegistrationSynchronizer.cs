/*
 * Keeps the local device registration table in step with the remote registrations and returns the
 * numbers of devices whose registration changed. The stored last-updated time selects a full load
 * or an incremental fetch. GetRegistrationsAsync reads from the server or the leader peer and
 * converts each record with ToPersistence. The new time is saved only after every record is
 * written. When an incremental run updates the host's existing registration, the server
 * communication layer is asked to evaluate it once.
 */
using Dorroza.Application;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Connection;
using Dorroza.Logging;
using Dorroza.Persistence.System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PersistenceDeviceRegistration = Dorroza.Persistence.System.DeviceRegistration;
using SiteDeviceRegistration = Dorroza.Registration.Site.Registration;

namespace Dorroza.Devices.Synchronization;

[System.Diagnostics.CodeAnalysis.SuppressMessage("Reliability", "CA2012:Use ValueTasks correctly", Justification = "Inappropriate")]
internal class RegistrationSynchronizer : IRegistrationSynchronizer
{
    /// <summary>
    /// Supplies the host's device number, used to pick out the host's registration during
    /// incremental updates.
    /// </summary>
    private readonly IDeviceHostConfigProperties _hostDevice;
    private readonly Peering.IRegistrationsServiceClient _leaderClient;
    private readonly ILogger<DeviceService> _logger;
    private readonly ISystemRepository _repository;
    private readonly Communication.Server.Clients.IRegistrationsServiceClient _serverClient;
    private readonly IServerCommunication _serverCommunication;
    private readonly IServiceProvider _serviceProvider;

    public RegistrationSynchronizer(ISystemRepository repository, Communication.Server.Clients.IRegistrationsServiceClient serverClient, Peering.IRegistrationsServiceClient leaderClient, IServerCommunication serverCommunication, IDeviceHostConfigProperties hostDevice, ILogger<DeviceService> logger, IServiceProvider serviceProvider)
    {
        _hostDevice = hostDevice;
        _leaderClient = leaderClient;
        _logger = logger;
        _repository = repository;
        _serverClient = serverClient;
        _serverCommunication = serverCommunication;
        _serviceProvider = serviceProvider;
    }

    /// <summary>
    /// Null means the fetch failed and no time was saved. An empty list means the fetch succeeded
    /// but nothing changed.
    /// </summary>
    public async Task<List<int>?> SynchronizeAsync(Dictionary<int, PersistenceDeviceRegistration> registrations, CancellationToken cancellationToken)
    {
        var changedDevices = new List<int>();

        DateTimeOffset? deviceRegistrationsLastUpdated = await _repository.GetDeviceRegistrationsLastUpdatedAsync(cancellationToken);

        DateTimeOffset? updatedTime = deviceRegistrationsLastUpdated.HasValue ?
            await UpdateRegistrationsAsync(deviceRegistrationsLastUpdated.Value, registrations, changedDevices, cancellationToken) :
            await LoadRegistrationsAsync(registrations, changedDevices, cancellationToken);

        if (!updatedTime.HasValue)
        {
            return null;
        }

        // Saved only after all records are written. An exception from the repository leaves the
        // old time, and the next run fetches the same window again.
        await _repository.SetDeviceRegistrationsLastUpdatedAsync(updatedTime.Value);
        return changedDevices;
    }

    /// <summary>
    /// Persists first, then adds to the dictionary. Dictionary.Add throws on a number already
    /// present; the incremental path reaches this only for numbers missing from the dictionary.
    /// </summary>
    private async Task AddAsync(PersistenceDeviceRegistration registration, Dictionary<int, PersistenceDeviceRegistration> registrations, List<int> changedDevices, CancellationToken cancellationToken)
    {
        await _repository.AddDeviceRegistrationAsync(registration, cancellationToken);
        registrations.Add(registration.Device, registration);
        changedDevices.Add(registration.Device);
    }

    private async Task<RecordsWithTime<PersistenceDeviceRegistration>?> GetRegistrationsAsync(DateTimeOffset? updatedSince, CancellationToken cancellationToken)
    {
        // Resolved per call from the provider rather than injected.
        var leaderService = _serviceProvider.GetRequiredService<ILeaderService>();

        RecordsWithTime<SiteDeviceRegistration> registrations;

        // The server is used when this host leads or when leadership or the leader is unknown;
        // otherwise the leader peer is asked.
        if (leaderService.IsLeader == true || (leaderService.IsLeader == null || leaderService.LeaderDevice == null))
        {
            _logger.LogDebug("Getting device registrations from server.");
            // Captured before the request and saved later as the last-updated time, so changes
            // made during the request are fetched again.
            var requested = DateTimeOffset.Now;

            try
            {
                registrations = new RecordsWithTime<SiteDeviceRegistration>(await _serverClient.GetRegistrationsAsync(updatedSince, cancellationToken), requested);
            }
            catch (ServerCommunicationException scex)
            {
                // NotAvailable is logged as a warning and other results are logged and reported.
                // Either way null is returned and no time is saved.
                if (scex.Result == ServerResult.NotAvailable)
                {
                    _logger.LogWarning("Communication issue refreshing device registration list from server.");
                }
                else
                {
                    _logger.LogAndReportError(scex, "Unexpected error refreshing device registration list from server.");
                }

                return null;
            }
        }
        else
        {
            _logger.LogDebug("Getting device registrations from leader.");
            var device = leaderService.LeaderDevice.Value;

            try
            {
                registrations = await _leaderClient.GetRegistrationsAsync(device, updatedSince, cancellationToken);
            }
            catch (PeerCommunicationException pcex)
            {
                // Only PeerResult.Error is logged, and other peer results return null silently.
                // Exceptions of other types propagate to the caller.
                if (pcex.Result == PeerResult.Error)
                {
                    _logger.LogError("Unexpected error obtaining device registrations from Peer {Peer}.", device);
                }

                return null;
            }
        }

        // Both sources return site records, so conversion happens once here. The load and update
        // paths then work with persistence records that already have their hashes and keep the
        // fetch time.
        return new RecordsWithTime<PersistenceDeviceRegistration>(registrations.Records.Select(ToPersistence).ToList(), registrations.Time);
    }

    private async Task<DateTimeOffset?> LoadRegistrationsAsync(Dictionary<int, PersistenceDeviceRegistration> registrations, List<int> changedDevices, CancellationToken cancellationToken)
    {
        var result = await GetRegistrationsAsync(null, cancellationToken);

        if (result == null)
        {
            return null;
        }

        foreach (var registration in result.Records)
        {
            await AddAsync(registration, registrations, changedDevices, cancellationToken);
        }

        return result.Time;
    }

    /// <summary>
    /// A deleted registration takes its Updated time as its Deleted time. Example: IsDeleted true
    /// with Updated T gives Deleted T, while IsDeleted false gives null.
    /// </summary>
    private static PersistenceDeviceRegistration ToPersistence(SiteDeviceRegistration serverRegistration)
    {
        var deviceRegistration = new PersistenceDeviceRegistration
        {
            Deleted = serverRegistration.IsDeleted ? serverRegistration.Updated : null,
            Device = serverRegistration.Device,
            SystemId = serverRegistration.SystemId,
            Updated = serverRegistration.Updated,
        };

        // Computed after all fields are set so the hash covers the final values.
        deviceRegistration.Verification = deviceRegistration.GenerateVerificationHash();
        return deviceRegistration;
    }

    /// <summary>
    /// Overwrites the local record in place, which is the same object held in the dictionary, then
    /// rehashes and saves. A remote deletion shows up only as a non-null Deleted value.
    /// </summary>
    private async Task UpdateAsync(PersistenceDeviceRegistration localRegistration, PersistenceDeviceRegistration remoteRegistration, List<int> changedDevices, CancellationToken cancellationToken)
    {
        _logger.LogDebug("Updating registration for device {Device}.", localRegistration.Device);
        localRegistration.Deleted = remoteRegistration.Deleted;
        localRegistration.Device = remoteRegistration.Device;
        localRegistration.SystemId = remoteRegistration.SystemId;
        localRegistration.Updated = remoteRegistration.Updated;
        localRegistration.Verification = localRegistration.GenerateVerificationHash();
        await _repository.UpdateDeviceRegistrationAsync(localRegistration, cancellationToken);
        changedDevices.Add(localRegistration.Device);
    }

    private async Task<DateTimeOffset?> UpdateRegistrationsAsync(DateTimeOffset lastUpdated, Dictionary<int, PersistenceDeviceRegistration> registrations, List<int> changedDevices, CancellationToken cancellationToken)
    {
        var result = await GetRegistrationsAsync(lastUpdated, cancellationToken);

        if (result == null)
        {
            return null;
        }

        // Holds the host's registration if this batch updated it. If several records match the
        // host, the last one is kept.
        PersistenceDeviceRegistration? hostRegistration = null;

        foreach (var registration in result.Records)
        {
            if (registrations.TryGetValue(registration.Device, out var localRegistration))
            {
                await UpdateAsync(localRegistration, registration, changedDevices, cancellationToken);

                if (localRegistration.Device == _hostDevice.Number)
                {
                    hostRegistration = localRegistration;
                }
            }
            else if (registration.Deleted == null)
            {
                await AddAsync(registration, registrations, changedDevices, cancellationToken);
            }
        }

        // Runs once after the loop, and only when an existing host registration was updated. A
        // newly added host registration, or a full load, does not trigger it.
        if (hostRegistration != null)
        {
            await _serverCommunication.EvaluateRegistrationAsync(hostRegistration);
        }

        return result.Time;
    }
}
