using Dorroza.Devices.Peering;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using IDeviceHost = Dorroza.Application.IDeviceHost;

namespace Dorroza.Shell.Services;

/// <summary>
///     Manages the state and settings for the currently active device.
/// </summary>
internal class CurrentDevice: ICurrentDevice
{
    private readonly ISettingsService _settingsService;
    private readonly IDeviceHost _deviceHost;
    private readonly IDeviceStatusService _deviceStatusService;
    private DeviceSettings? _deviceSettings;
    private SystemSettings? _systemSettings;

    /// <inheritdoc/>
    public DeviceSettings? Settings => _deviceSettings;
    /// <inheritdoc/>
    public SystemSettings? System => _systemSettings;

    /// <summary>
    ///     Initializes a new instance of the <see cref="CurrentDevice"/> class with the specified device host and settings service.
    /// </summary>
    /// <param name="deviceHost">
    ///     The <see cref="IDeviceHost"/> instance.
    /// </param>
    /// <param name="settingsService">
    ///     The <see cref="ISettingsService"/> instance.
    /// </param>
    public CurrentDevice(IDeviceHost deviceHost, ISettingsService settingsService, IDeviceStatusService deviceStatusService)
    {
        _deviceHost = deviceHost;
        _settingsService = settingsService;
        _deviceStatusService = deviceStatusService;

        // Subscribing before loading settings means a change raised during construction still
        // triggers a reload.
        _settingsService.DeviceChanged += OnDeviceChanged;
        _settingsService.SystemSettingsChanged += OnSystemSettingsChanged;

        InitializeSettings();
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        _settingsService.DeviceChanged -= OnDeviceChanged;
        _settingsService.SystemSettingsChanged -= OnSystemSettingsChanged;
    }

    /// <inheritdoc/>
    public void InitializeSettings()
    {
        // Both device and system settings are reloaded together whenever either kind of change
        // arrives.
        _deviceSettings = _settingsService.GetDevice(_deviceHost.Number, true);
        _systemSettings = _settingsService.GetSystemSettings();
    }

    private void OnDeviceChanged(int deviceNumber)
    {
        // Changes for other device numbers are ignored.
        if (deviceNumber == _deviceHost.Number)
        {
            InitializeSettings();
        }
    }

    private void OnSystemSettingsChanged()
    {
        InitializeSettings();
    }

    public bool IsConnected()
    {
        // Only the status entry flagged as host is considered; with no such entry the result is
        // false.
        return _deviceStatusService.GetDeviceStatuses().Any(i => i.IsHost && i.IsConnected);
    }

    public bool IsLeader()
    {
        return _deviceStatusService.GetDeviceStatuses().Any(i => i.IsHost && i.IsLeader);
    }
}
