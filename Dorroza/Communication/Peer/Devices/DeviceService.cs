/*
 * Keeps the in-memory table of devices keyed by number, backed by the local repository and
 * refreshed from the shared settings server. InitializeAsync loads devices from the repository.
 * When the repository is empty, it loads them from the server and persists each one. When local
 * data was used, it starts a background pass that pulls server changes made since the newest local
 * Updated value. A semaphore created at zero holds WaitForLoadAsync callers until initialization
 * finishes. Every read or change of the table happens under _deviceLock, while repository calls
 * run outside it.
 */
using Dorroza.Communication.Server.Clients;
using Dorroza.Persistence.System;
using Microsoft.Extensions.Logging;
using System.Net;
using Device = Dorroza.Settings.Site.Device;

namespace Dorroza.Communication.Peer.Devices;

internal class DeviceService : IDeviceService, IDisposable
{
    private readonly Dictionary<byte, Persistence.System.Device> _deviceLookup = new();
    private readonly object _deviceLock = new();
    private readonly ILogger<DeviceService> _logger;
    private readonly ISystemRepository _repository;
    /// <summary>
    /// Starts with no permits and a maximum of one, so waiters block until InitializeAsync releases
    /// it.
    /// </summary>
    private readonly SemaphoreSlim _loadingSemaphore = new(0, 1);
    private readonly ISharedSettingsServiceClient _sharedSettingsServiceClient;

    public DeviceService(ISystemRepository repository, ISharedSettingsServiceClient sharedSettingsServiceClient, ILogger<DeviceService> logger)
    {
        _logger = logger;
        _repository = repository;
        _sharedSettingsServiceClient = sharedSettingsServiceClient;
    }

    public int DeviceCount
    {
        get
        {
            lock (_deviceLock)
            {
                return _deviceLookup.Count;
            }
        }
    }

    public void Dispose()
    {
        _loadingSemaphore.Dispose();
        GC.SuppressFinalize(this);
    }

    public Persistence.System.Device? GetDevice(byte number)
    {
        lock (_deviceLock)
        {
            _deviceLookup.TryGetValue(number, out var device);
            return device;
        }
    }

    public List<Persistence.System.Device> GetDevices()
    {
        lock (_deviceLock)
        {
            return _deviceLookup.Values.ToList();
        }
    }

    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        _logger.LogDebug("Device service initializing.");
        var refreshDevices = true;
        try
        {
            var localDevices = await _repository.GetDevicesAsync(cancellationToken);
            // An empty repository means the full list is fetched from the server and saved. That
            // list is already current, so the background refresh is skipped.
            if (localDevices.Count == 0)
            {
                localDevices = await LoadDevicesFromServerAsync(cancellationToken);
                refreshDevices = false;
            }
            foreach (var device in localDevices)
            {
                lock (_deviceLock)
                {
                    _deviceLookup.Add(device.Number, device);
                }
            }
            if (refreshDevices)
            {
                // The refresh runs in the background. InitializeAsync completes and releases
                // waiters using repository data before any server changes arrive.
                _ = Task.Run(() => UpdateDevicesFromServerAsync(), cancellationToken);
            }
            _logger.LogDebug("Device service initialized.");
        }
        finally
        {
            // Released in finally so that waiters are unblocked even when loading throws.
            _loadingSemaphore.Release();
        }
    }

    public async Task UpdateDeviceConnectionToAsync(byte number, IPAddress address)
    {
        Persistence.System.Device device;
        lock (_deviceLock)
        {
            // Throws KeyNotFoundException for an unknown number. The cached device object is
            // updated in place, then the same time and address are written to the repository.
            device = _deviceLookup[number];
        }
        var now = DateTimeOffset.UtcNow;
        device.LastIPAddress = address;
        device.LastConnectionTo = now;
        await _repository.UpdateDeviceConnectionToAsync(device.Id, now, address);
    }

    public async Task UpdateDeviceConnectionFromAsync(byte number, IPAddress address)
    {
        Persistence.System.Device device;
        lock (_deviceLock)
        {
            device = _deviceLookup[number];
        }
        var now = DateTimeOffset.UtcNow;
        device.LastIPAddress = address;
        device.LastConnectionFrom = now;
        await _repository.UpdateDeviceConnectionFromAsync(device.Id, now, address);
    }

    public async Task WaitForLoadAsync(CancellationToken cancellationToken)
    {
        // Takes the single permit and returns it at once, so every waiter gets through after
        // initialization has released it.
        await _loadingSemaphore.WaitAsync(cancellationToken);
        _loadingSemaphore.Release();
    }

    private static void ApplyUpdates(Device serverDevice, Persistence.System.Device localDevice)
    {
        localDevice.AuthCode = serverDevice.AuthCode;
        localDevice.Id = serverDevice.Id;
        localDevice.IPAddress = serverDevice.IPAddress;
        // A device counts as disabled whenever the server sends any Disabled value.
        localDevice.IsDisabled = serverDevice.Disabled.HasValue;
        localDevice.MacAddress = serverDevice.MacAddress;
        localDevice.Name = serverDevice.Name;
        localDevice.Number = serverDevice.Number;
        localDevice.Updated = serverDevice.Updated;
    }

    private async Task<List<Persistence.System.Device>> LoadDevicesFromServerAsync(CancellationToken cancellationToken)
    {
        List<Device>? serverDevices;
        var fromDate = DateTimeOffset.Now;
        try
        {
            serverDevices = await _sharedSettingsServiceClient.GetSettingAsync<Device>("Device", fromDate, true, cancellationToken);
            if (serverDevices == null)
            {
                _logger.LogWarning("Server side error refreshing device list from server.");
                return new List<Persistence.System.Device>();
            }
        }
        catch (HttpRequestException e)
        {
            _logger.LogWarning("Communication error refreshing device list from server: {Error}", e.Message);
            return new List<Persistence.System.Device>();
        }
        var localDevices = new List<Persistence.System.Device>();
        // Devices are processed in Updated order, and each is saved to the repository as it is
        // created. A null reply or an HTTP error yields an empty list instead.
        foreach (var serverDevice in serverDevices.OrderBy(i => i.Updated))
        {
            var localDevice = new Persistence.System.Device();
            localDevices.Add(localDevice);
            ApplyUpdates(serverDevice, localDevice);
            await _repository.AddDeviceAsync(localDevice, cancellationToken);
        }
        return localDevices;
    }

    private async Task UpdateDevicesFromServerAsync()
    {
        // The newest Updated value among local devices is the lower bound for the server query.
        // The list is non-empty here, because this runs only after local devices were found.
        var maxUpdated = GetDevices().Max(i => i.Updated);
        List<Device>? serverDevices;
        try
        {
            serverDevices = await _sharedSettingsServiceClient.GetSettingAsync<Device>("Device", maxUpdated, false, default);
            if (serverDevices == null)
            {
                _logger.LogWarning("Server side error refreshing device list from server.");
                return;
            }
        }
        catch (HttpRequestException e)
        {
            _logger.LogWarning("Communication error refreshing device list from server: {Error}", e.Message);
            return;
        }
        // Local devices are matched to server entries by Id rather than by number, so a renumbered
        // device is still recognised.
        var localDeviceLookup = GetDevices().ToDictionary(i => i.Id);
        foreach (var serverDevice in serverDevices.OrderBy(i => i.Updated))
        {
            if (localDeviceLookup.TryGetValue(serverDevice.Id, out var localDevice))
            {
                // A deleted server entry removes the table entry under the server's number and
                // deletes the local row by id.
                if (serverDevice.Deleted.HasValue)
                {
                    lock (_deviceLock)
                    {
                        _deviceLookup.Remove(serverDevice.Number);
                    }
                    await _repository.DeleteDeviceAsync(localDevice.Id, CancellationToken.None);
                }
                else
                {
                    // When the number has changed, the table key is moved before ApplyUpdates
                    // overwrites localDevice.Number.
                    if (localDevice.Number != serverDevice.Number)
                    {
                        lock (_deviceLock)
                        {
                            _deviceLookup.Remove(localDevice.Number);
                            _deviceLookup.Add(serverDevice.Number, localDevice);
                        }
                    }
                    ApplyUpdates(serverDevice, localDevice);
                    await _repository.UpdateDeviceAsync(localDevice, CancellationToken.None);
                }
            }
            else if(!serverDevice.Deleted.HasValue)
            {
                localDevice = new Persistence.System.Device();
                ApplyUpdates(serverDevice, localDevice);
                await _repository.AddDeviceAsync(localDevice, CancellationToken.None);
                lock (_deviceLock)
                {
                    _deviceLookup.Add(localDevice.Number, localDevice);
                }
            }
        }
    }
}
