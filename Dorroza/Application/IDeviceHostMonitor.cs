namespace Dorroza.Application;

/// <summary>
/// Watches whether this device is valid for use.
/// </summary>
public interface IDeviceHostMonitor
{
    DeviceHostStatus Status { get; }

    event Action<DeviceHostStatus>? StatusChanged;

    void Start();

    void Stop();
}
