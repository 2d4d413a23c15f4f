/*
 * Contract for cancellable leader offset synchronization that returns a bool.
 */
#nullable enable
namespace Dorroza.State.Services.Synchronization.Tasks.Leader;

internal interface ISynchronizeLeaderOffsetTask
{
    Task<bool> ExecuteAsync(CancellationToken cancellationToken);
}
