/*
 * Startable tracker reporting whether this is the primary station device.
 */
namespace Dorroza.State.Services.Monitoring.Queue;

internal interface IPrimaryStationDeviceTracker
{
    bool IsPrimaryStationDevice { get; }

    void Start();
    void Stop();
}
