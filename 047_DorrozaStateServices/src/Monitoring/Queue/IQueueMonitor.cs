using Dorroza.Settings.Site;

namespace Dorroza.State.Services.Monitoring.Queue;

internal interface IQueueMonitor
{
    /// <summary>
    /// The station this monitor watches.
    /// </summary>
    Station Station { get; }

    void Start();

    void Stop();
}
