/*
 * Contract for server offset synchronization, with a flag for a local offset change.
 */
#nullable enable
namespace Dorroza.State.Services.Synchronization.Tasks.Server;

internal interface ISynchronizeServerOffsetTask
{
    bool LocalOffsetChanged { get; }

    Task<bool> ExecuteAsync(CancellationToken cancellationToken);
}
