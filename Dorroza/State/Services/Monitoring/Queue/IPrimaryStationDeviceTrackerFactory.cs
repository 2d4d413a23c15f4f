/*
 * Creates a primary station device tracker for a station given by int.
 */
namespace Dorroza.State.Services.Monitoring.Queue;

internal interface IPrimaryStationDeviceTrackerFactory
{
    IPrimaryStationDeviceTracker CreateTracker(int station);
}
