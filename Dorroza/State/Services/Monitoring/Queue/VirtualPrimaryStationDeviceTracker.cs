/*
 * Reports this device as the primary station device unconditionally; Start and Stop do nothing.
 */
namespace Dorroza.State.Services.Monitoring.Queue;

internal class VirtualPrimaryStationDeviceTracker : IPrimaryStationDeviceTracker
{
    public bool IsPrimaryStationDevice => true;

    public void Start()
    {

    }

    public void Stop()
    {

    }
}
