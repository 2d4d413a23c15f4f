namespace Dorroza.Shell.TemporarySettings.PanelControls;

/// <summary>
/// A text label. Declared from its callers: the properties they use.
/// </summary>
public class Label : PanelControl
{
    public BorderProperties Border { get; set; }
    public FontProperties Font { get; set; }
    public string Text { get; set; } = string.Empty;
}
