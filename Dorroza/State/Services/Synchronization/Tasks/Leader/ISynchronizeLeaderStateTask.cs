/*
 * Contract for cancellable leader state synchronization that returns a status and takes optional
 * progress reporting.
 */
#nullable enable
namespace Dorroza.State.Services.Synchronization.Tasks.Leader;

internal interface ISynchronizeLeaderStateTask
{
    Task<SynchronizationStatus> ExecuteAsync(
        CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null);
}
