namespace Dorroza.Application;

/// <summary>
/// Whether the device's time zone is the site's.
/// </summary>
public enum TimeZoneStatus
{
    Unknown,
    Match,
    Mismatch,
}
