/*
 * Builds screen and panel view models from the layout settings. GetScreenView loads a screen by Id
 * and maps it, resolving each panel Id through GetPanelView. Ids that settings can't find are
 * skipped, so a screen view holds only the panels that exist, in the screen's order. Null screens
 * and panels map to null.
 */
using Dorroza.Shell.Models.ScreenViews;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.TemporarySettings;

namespace Dorroza.Shell.Services.Views;

public class ScreenViewService : IScreenViewService
{
    private readonly ISettingsService settingsService;

    public ScreenViewService(ISettingsService settingsService)
    {
        this.settingsService = settingsService;
    }

    public ScreenView GetScreenView(Guid id)
    {
        Screen s = settingsService.GetScreen(id);
        return MapToPartyView(s);
    }

    public PanelView GetPanelView(Guid id)
    {
        Panel p = settingsService.GetPanel(id);
        return MapToPanelView(p);
    }

    public ScreenView MapToPartyView(Screen screen)
    {
        if (screen == null)
        {
            return null;
        }

        ScreenView screenView = new()
        {
            Id = screen.Id,
            Height = screen.Height,
            Width = screen.Width,
            Name = screen.Name,
            Color = screen.Color
        };

        // Panels are added to the collection that the new ScreenView already holds, so ScreenView
        // must create its Panels collection itself.
        foreach (Guid panelId in screen.PanelIds)
        {
            PanelView panel = GetPanelView(panelId);
            if (panel != null)
            {
                screenView.Panels.Add(panel);
            }
        }
        return screenView;
    }

    private List<PanelView> MapToPanelViewList(IReadOnlyList<Panel> panels)
    {
        List<PanelView> panelViews = new();
        foreach (Panel panel in panels)
        {
            panelViews.Add(MapToPanelView(panel));
        }

        return panelViews;
    }

    public PanelView MapToPanelView(Panel panel)
    {
        if (panel == null)
        {
            return null;
        }

        return new()
        {
            Id = panel.Id,
            Height = panel.Height,
            Width = panel.Width,
            Top = panel.Top,
            Left = panel.Left,
            Color = panel.Color,
            Name = panel.Name,
            Controls = panel.Controls
        };
    }

}
