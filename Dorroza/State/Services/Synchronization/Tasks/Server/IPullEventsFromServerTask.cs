/*
 * Contract for a cancellable pull from the server that returns a SynchronizationStatus.
 */
#nullable enable
namespace Dorroza.State.Services.Synchronization.Tasks.Server;

internal interface IPullEventsFromServerTask
{
    Task<SynchronizationStatus> ExecuteAsync(CancellationToken cancellationToken);
}
