namespace Dorroza.Devices;

/// <summary>
/// Provides the site settings of devices.
/// </summary>
public interface IDeviceSettingsProvider
{
    /// <summary>
    /// Gets whether the settings have been loaded.
    /// </summary>
    bool IsSettingsLoaded { get; }

    /// <summary>
    /// Raised with the device number when the IP endpoint setting of a device changes.
    /// </summary>
    event Action<int>? IPEndpointSettingChanged;

    /// <summary>
    /// Raised with the device number when the settings of a device change.
    /// </summary>
    event Action<int>? SettingsChanged;

    /// <summary>
    /// Raised when the settings have been loaded.
    /// </summary>
    event Action? SettingsLoaded;

    /// <summary>
    /// Gets the settings of a device, or null when it has none or is deleted.
    /// </summary>
    DeviceSettings? GetSettings(int number);
}
