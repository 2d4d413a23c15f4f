namespace Dorroza.Application;

/// <summary>
/// Whether this device is known, has settings and is enabled.
/// </summary>
public enum DeviceHostStatus
{
    Unknown,
    Valid,
    Invalid,
    Disabled,
    NoSettings,
}
