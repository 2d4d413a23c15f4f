using Dorroza.Application;

namespace Dorroza.Devices;

/// <summary>
/// Implementation of <see cref="IDeviceHostServerProperties"/> which gets values from other services.
/// </summary>
internal class DeviceHostServerProperties : IDeviceHostServerProperties
{
    private string _authCode = null!;
    private readonly IDeviceHostConfigProperties _configProperties;
    private readonly IDeviceService _deviceService;
    private bool _initialized = false;

    /// <inheritdoc/>
    public string AuthCode
    {
        get
        {
            // Initialization is lazy because the device list is only loaded after the device
            // service initializes. Reading AuthCode earlier would find no device.
            EnsureInitialized();

            return _authCode;
        }
    }

    /// <summary>
    /// Initializes a <see cref="DeviceHostServerProperties"/> class.
    /// </summary>
    /// <param name="deviceService">The <see cref="IDeviceService"/>.</param>
    /// <param name="configProperties">The <see cref="IDeviceHostConfigProperties"/>.</param>
    public DeviceHostServerProperties(IDeviceService deviceService, IDeviceHostConfigProperties configProperties)
    {
        _configProperties = configProperties;
        _deviceService = deviceService;
    }

    /// <summary>
    /// Ensure the property values are initialized.
    /// </summary>
    private void EnsureInitialized()
    {
        if (!_initialized)
        {
            // The null-forgiving operator assumes the host's own device is always in the lookup.
            // If it is missing, reading AuthCode throws a NullReferenceException.
            Device device = _deviceService.GetDevice(_configProperties.Number)!;

            _authCode = device.AuthCode;
            // The code is cached after the first read, so a later change to the host device's
            // AuthCode is not seen here.
            _initialized = true;
        }
    }
}
