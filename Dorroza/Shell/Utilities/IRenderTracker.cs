namespace Dorroza.Shell.Utilities;

/// <summary>
/// Which components have rendered.
/// </summary>
internal interface IRenderTracker
{
    void Rendered(Guid id);
    void Disposed(Guid id);
    bool IsRendered(Guid id);
}
