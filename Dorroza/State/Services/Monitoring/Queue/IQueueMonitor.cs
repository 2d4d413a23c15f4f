/*
 * Startable queue monitor bound to one site station's settings.
 */
using Dorroza.Settings.Site;

namespace Dorroza.State.Services.Monitoring.Queue;
using Station = Dorroza.Settings.Site.Station;

internal interface IQueueMonitor
{
    Station Station { get; }

    void Start();

    void Stop();
}
