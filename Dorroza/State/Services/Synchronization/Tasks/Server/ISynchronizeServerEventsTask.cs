/*
 * Contract for server event synchronization that returns a status with an event summary and
 * exposes flags for whether events were ignored or pulled.
 */
#nullable enable
using Dorroza.State.Services.Eventing;

namespace Dorroza.State.Services.Synchronization.Tasks.Server;

internal interface ISynchronizeServerEventsTask
{
    bool EventsIgnored { get; }

    bool EventsPulled { get; }

    Task<(SynchronizationStatus Status, EventSummary Summary)> ExecuteAsync(
        CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null);
}
