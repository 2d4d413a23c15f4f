/*
 * Server push outcomes, plus the push task contract that returns one of them asynchronously.
 */
#nullable enable
namespace Dorroza.State.Services.Synchronization.Tasks.Server;

internal enum PushResult
{
    Success,
    FullSyncRequired,
    Failed
}

internal interface IPushEventsToServerTask
{
    Task<PushResult> ExecuteAsync(CancellationToken cancellationToken);
}
