using Dorroza.State;

namespace Dorroza.Shell.Handlers;

/// <summary>
/// Finishes a make item.
/// </summary>
internal interface IFinishMakeItemHandler
{
    Task ExecuteAsync(IMakeItem makeItem);
}
