/*
 * Automation for one station with Initialize, an async ProcessAsync returning an int, and
 * Terminate.
 */
using System.Threading;
using System.Threading.Tasks;
using Dorroza.State.Services.Monitoring.Queue;

namespace Dorroza.State.Services.Monitoring.Automation;

internal interface IStationAutomation
{
    void Initialize();

    Task<int> ProcessAsync(CancellationToken cancellationToken);

    void Terminate();
}
