namespace Dorroza.Shell.TemporarySettings.PanelControls;

/// <summary>
/// A clock. Declared from its callers: the properties they use.
/// </summary>
public class Clock : PanelControl
{
    public BorderProperties Border { get; set; }
    public FontProperties Font { get; set; }
    public bool ShowSeconds { get; set; }
}
