namespace Dorroza.Shell.Services;

/// <summary>
/// The window's size, theme and layout changes.
/// </summary>
internal interface ILayoutService : IDisposable
{
    int ContainerHeight { get; }
    bool DarkMode { get; set; }
    bool UIDisabled { get; }
    int WindowHeight { get; }
    int WindowWidth { get; }
    event Action? LayoutInitialized;
    event Action? LayoutChanged;
    void DisableUI();
    void EnableUI();
    void SetWindowSize(int height, int width);
    void InvokeLayoutChanged();
    void Initialized(int containerHeight);
    void Initialized();
}
