namespace Dorroza.Shell.TemporarySettings.PanelControls;

/// <summary>
/// A control placed on a panel, in pixels. Declared from its callers: the properties they use.
/// </summary>
public abstract class PanelControl
{
    public int Height { get; set; }
    public int Left { get; set; }
    public int Top { get; set; }
    public int Width { get; set; }
}
