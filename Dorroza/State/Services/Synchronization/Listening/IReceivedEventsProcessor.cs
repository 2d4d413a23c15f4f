/*
 * Contract for a cancellable processing step that returns a list of EventInfo.
 */
#nullable enable
using Dorroza.State.Services.Eventing;

namespace Dorroza.State.Services.Synchronization.Listening;

internal interface IReceivedEventsProcessor
{
    Task<List<EventInfo>> ExecuteAsync(CancellationToken cancellationToken);
}
