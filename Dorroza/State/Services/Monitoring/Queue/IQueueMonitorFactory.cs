/*
 * Creates a queue monitor for the given site station settings.
 */
using Dorroza.Settings.Site;

namespace Dorroza.State.Services.Monitoring.Queue;
using Station = Dorroza.Settings.Site.Station;

internal interface IQueueMonitorFactory
{
    IQueueMonitor CreateMonitor(Station station);
}
