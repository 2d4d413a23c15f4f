/*
 * Contract for one cancellable received-event processing step that returns a bool.
 */
#nullable enable
namespace Dorroza.State.Services.Synchronization.Listening;

internal interface IReceivedEventProcessor
{
    Task<bool> ExecuteAsync(CancellationToken cancellationToken);
}
