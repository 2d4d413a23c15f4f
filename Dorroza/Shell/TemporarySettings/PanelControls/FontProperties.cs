namespace Dorroza.Shell.TemporarySettings.PanelControls;

/// <summary>
/// The font of a control's text. Declared from its callers: the properties they use.
/// </summary>
public class FontProperties
{
    public string Color { get; set; } = string.Empty;
    public int Size { get; set; }
}
