namespace Dorroza.Shell.Utilities;

/// <summary>
/// Creates render coalescers for components.
/// </summary>
internal interface IRenderCoalescerFactory
{
    RenderCoalescer Create(Func<Task> renderAction);
}
