/*
 * Contract for a cancellable push of ignores to the server that returns a bool.
 */
#nullable enable
namespace Dorroza.State.Services.Synchronization.Tasks.Server;

internal interface IPushIgnoresToServerTask
{
    Task<bool> ExecuteAsync(CancellationToken cancellationToken);
}
