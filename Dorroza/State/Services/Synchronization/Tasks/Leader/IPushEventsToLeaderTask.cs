/*
 * Contract for a cancellable push to the leader that returns a bool.
 */
#nullable enable
namespace Dorroza.State.Services.Synchronization.Tasks.Leader;

internal interface IPushEventsToLeaderTask
{
    Task<bool> ExecuteAsync(CancellationToken cancellationToken);
}
