/*
 * Contract for server state synchronization, which the task factory builds from a version number.
 * It returns a status with a site summary and exposes flags for ignored events, pulled events and
 * a local offset change.
 */
#nullable enable
using Dorroza.State.Services.Eventing;

namespace Dorroza.State.Services.Synchronization.Tasks.Server;

internal interface ISynchronizeServerStateTask
{
    bool EventsIgnored { get; }

    bool EventsPulled { get; }

    bool LocalOffsetChanged { get; }

    Task<(SynchronizationStatus Status, EventSummary SiteSummary)> ExecuteAsync(
        CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null);
}
