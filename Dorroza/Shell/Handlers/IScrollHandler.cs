namespace Dorroza.Shell.Handlers;

/// <summary>
/// Tells when the order list has scrolled.
/// </summary>
internal interface IScrollHandler : IDisposable
{
    event Func<Task>? OnScrolled;
    void Scrolled();
}
