/*
 * Contract for cancellable leader event synchronization that returns a status and takes an
 * optional progress callback.
 */
#nullable enable
namespace Dorroza.State.Services.Synchronization.Tasks.Leader;

internal interface ISynchronizeLeaderEventsTask
{
    Task<SynchronizationStatus> ExecuteAsync(
        CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null);
}
