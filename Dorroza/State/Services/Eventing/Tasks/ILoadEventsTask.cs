/*
 * Loads stored events into the event processor and reports the outcome.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State.Services.Eventing.Tasks;

internal interface ILoadEventsTask
{
    Task<EventLoadResult> ExecuteAsync(CancellationToken cancellationToken);
}
