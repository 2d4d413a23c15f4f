using Dorroza.Shell.TemporarySettings.PanelControls;

namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A panel of controls on a screen. Declared from its callers: the properties they use.
/// </summary>
public class Panel
{
    public string Color { get; set; } = string.Empty;
    public List<PanelControl> Controls { get; set; } = new List<PanelControl>();
    public int Height { get; set; }
    public Guid Id { get; set; }
    public int Left { get; set; }
    public string Name { get; set; } = string.Empty;
    public int Top { get; set; }
    public int Width { get; set; }
}
