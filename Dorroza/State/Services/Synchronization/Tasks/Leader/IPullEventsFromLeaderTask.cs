/*
 * Contract for a cancellable pull from the leader that returns a SynchronizationStatus.
 */
#nullable enable
namespace Dorroza.State.Services.Synchronization.Tasks.Leader;

internal interface IPullEventsFromLeaderTask
{
    Task<SynchronizationStatus> ExecuteAsync(CancellationToken cancellationToken);
}
