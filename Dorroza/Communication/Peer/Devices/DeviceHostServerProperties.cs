/*
 * Supplies this host's own device auth code and id. Both are loaded lazily from the device service
 * on first use, by looking up the device whose number is set in the host configuration.
 */
using Dorroza.Application;
using Dorroza.Persistence.System;

namespace Dorroza.Communication.Peer.Devices;

internal class DeviceHostServerProperties : IDeviceHostServerProperties
{
    private string? _authCode;
    private readonly IDeviceHostConfigProperties _configProperties;
    private readonly IDeviceService _deviceService;
    private Guid? _id;
    private bool _initialized;

    public string AuthCode
    {
        get
        {
            EnsureInitialized();
            return _authCode!;
        }
    }

    public Guid Id
    {
        get
        {
            EnsureInitialized();
            return _id!.Value;
        }
    }

    public DeviceHostServerProperties(IDeviceService deviceService, IDeviceHostConfigProperties configProperties)
    {
        _configProperties = configProperties;
        _deviceService = deviceService;
    }

    /// <summary>
    /// The lookup runs only once. After the flag is set, both values are cached, so later device
    /// changes in the service are not seen here. A device is assumed to exist for the configured
    /// number.
    /// </summary>
    private void EnsureInitialized()
    {
        if (!_initialized)
        {
            var device = _deviceService.GetDevice(_configProperties.Number);
            _authCode = device!.AuthCode;
            _id = device.Id;
            _initialized = true;
        }
    }
}
