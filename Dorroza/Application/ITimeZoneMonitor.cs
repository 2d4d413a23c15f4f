namespace Dorroza.Application;

/// <summary>
/// Watches whether the device's time zone matches the site's.
/// </summary>
public interface ITimeZoneMonitor
{
    TimeZoneStatus Status { get; }

    event Action<TimeZoneStatus>? StatusChanged;

    void Start();

    void Stop();
}
