/*
 * Contract for a cancellable asynchronous task that advances the offset.
 */
#nullable enable
namespace Dorroza.State.Services.Offset.Tasks;

internal interface IAdvanceOffsetTask
{
    Task ExecuteAsync(CancellationToken cancellationToken);
}
