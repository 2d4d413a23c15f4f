/*
 * Monitor initialized with a host, notified of day part and leadership changes, processed
 * asynchronously.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State.Services.Monitoring;

internal interface IDayPartMonitor
{
    void Initialize(IStateMonitorHost host);

    void OnDayPartChanged();

    void OnIsLeaderChanged();

    Task<int> ProcessAsync(CancellationToken cancellationToken);
}
