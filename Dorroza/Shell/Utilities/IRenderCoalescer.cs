namespace Dorroza.Shell.Utilities;

/// <summary>
/// Collapses a component's render requests.
/// </summary>
internal interface IRenderCoalescer : IDisposable
{
    void DebounceRender(int delay);

    void RequestRender();
}
