using Dorroza.State;

namespace Dorroza.Shell.Handlers;

/// <summary>
/// Starts a make item.
/// </summary>
internal interface IStartMakeItemHandler
{
    Task ExecuteAsync(IMakeItem makeItem);
}
