/*
 * Monitor initialized with a host, notified of capacity, schedule and leadership changes, and
 * processed asynchronously.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State.Services.Monitoring.CapacitySchedules;

internal interface ICapacityScheduleMonitor
{
    void Initialize(IStateMonitorHost host);

    void OnCapacityChanged();

    void OnCapacityScheduleChanged();

    void OnIsLeaderChanged();

    Task<int> ProcessAsync(CancellationToken cancellationToken);
}
