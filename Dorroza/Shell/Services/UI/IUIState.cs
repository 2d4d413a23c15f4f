using Dorroza.Shell.Models;
using Dorroza.Shell.Models.ScreenViews;

namespace Dorroza.Shell.Services.UI;

/// <summary>
/// The screen and panels the shell shows. Declared from its callers: the members they call.
/// </summary>
public interface IUIState
{
    ScreenView CurrentScreen { get; }
    int SystemDialogContentHeight { get; }
    ThemeView Theme { get; }
    event EventHandler<ScreenChangedEventArgs> ScreenChanged;
    void AddPanel(PanelView panel, bool notify);
    PanelView GetLoadedPanel(Guid panelId);
    List<PanelView> GetVisiblePanels();
    ScreenView LoadScreen(Guid screenId);
    void NotifyScreenChanged(ScreenView screen);
    Task RestorePanelsAsync();
    void ShowPanels(List<Guid> panelIds, bool saveCurrent);
    Task ShowScreenAsync(Guid screenId);
}
