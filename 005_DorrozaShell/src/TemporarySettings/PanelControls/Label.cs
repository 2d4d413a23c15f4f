namespace Dorroza.Shell.TemporarySettings.PanelControls;

/// <summary>
/// A text label. Declared from its callers: the properties they use.
/// </summary>
public class Label : PanelControl
{
    public string Text { get; set; } = string.Empty;
}
