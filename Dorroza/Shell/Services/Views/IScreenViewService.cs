using Dorroza.Shell.Models.ScreenViews;

namespace Dorroza.Shell.Services.Views;

/// <summary>
/// Maps screens and panels to their views. Declared from its callers: the members they call.
/// </summary>
public interface IScreenViewService
{
    PanelView GetPanelView(Guid id);
    ScreenView GetScreenView(Guid id);
}
