namespace Dorroza.Application.Status;

/// <summary>
/// The source of a blocking application error.
/// </summary>
public enum ErrorType
{
    General,
    Device,
    DeviceNotConfigured,
    LocalState,
    PeerDiscovery,
    PeerHosting,
    Server,
    Settings,
    SiteMismatch,
    State,
    TimeZone,

    /// <summary>
    /// The screen names a device that is not configured yet a welcome, and offers its activation.
    /// </summary>
    Welcome = DeviceNotConfigured,
}
