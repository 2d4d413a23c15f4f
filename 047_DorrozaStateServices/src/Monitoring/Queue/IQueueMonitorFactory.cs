using Dorroza.Settings.Site;

namespace Dorroza.State.Services.Monitoring.Queue;

internal interface IQueueMonitorFactory
{
    /// <summary>
    /// Creates a monitor for a single station.
    /// </summary>
    IQueueMonitor CreateMonitor(Station station);
}
