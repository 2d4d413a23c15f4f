using Dorroza.Shell.TemporarySettings.PanelControls;

namespace Dorroza.Shell.Models.ScreenViews;

/// <summary>
/// A panel as it is shown. Declared from its callers: the properties they use.
/// </summary>
public class PanelView
{
    public string Color { get; set; }
    public List<PanelControl> Controls { get; set; } = new List<PanelControl>();
    public int Height { get; set; }
    public Guid Id { get; set; }
    public int Left { get; set; }
    public string Name { get; set; }
    public int Top { get; set; }
    public bool Visible { get; set; }
    public int Width { get; set; }
}
