using Dorroza.Devices;

namespace Dorroza.Application.Monitoring;

/// <summary>
/// Follows this device in the device list and in the site settings: it is invalid when it is not
/// in the list or deleted, and otherwise needs settings that are not disabled.
/// </summary>
internal class DeviceHostMonitor(
    IDeviceService deviceService,
    IDeviceSettingsProvider settingsProvider,
    IDeviceHostConfigProperties hostDevice,
    ILogger<DeviceHostMonitor> logger) : IDeviceHostMonitor
{
    private readonly Lock _lock = new();
    private DeviceHostStatus _status;

    public DeviceHostStatus Status => _status;

    public event Action<DeviceHostStatus>? StatusChanged;

    public void Start()
    {
        deviceService.DeviceChanged += DeviceService_DeviceChanged;
        deviceService.DevicesLoaded += Evaluate;
        settingsProvider.SettingsChanged += SettingsProvider_SettingsChanged;
        settingsProvider.SettingsLoaded += Evaluate;
        Evaluate();
    }

    public void Stop()
    {
        deviceService.DeviceChanged -= DeviceService_DeviceChanged;
        deviceService.DevicesLoaded -= Evaluate;
        settingsProvider.SettingsChanged -= SettingsProvider_SettingsChanged;
        settingsProvider.SettingsLoaded -= Evaluate;
    }

    private void DeviceService_DeviceChanged(DeviceChange change)
    {
        if (change.Device == hostDevice.Number)
            Evaluate();
    }

    private void Evaluate()
    {
        var device = deviceService.GetDevice(hostDevice.Number);
        var settings = settingsProvider.GetSettings(hostDevice.Number);
        var status = device is null || device.IsDeleted ? DeviceHostStatus.Invalid
            : settings is null ? DeviceHostStatus.NoSettings
            : settings.Disabled ? DeviceHostStatus.Disabled
            : DeviceHostStatus.Valid;

        using (_lock.EnterScope())
        {
            if (status == _status)
                return;
            _status = status;
        }

        logger.LogInformation("Device host status is {Status}.", status);
        StatusChanged?.Invoke(status);
    }

    private void SettingsProvider_SettingsChanged(int device)
    {
        if (device == hostDevice.Number)
            Evaluate();
    }
}
