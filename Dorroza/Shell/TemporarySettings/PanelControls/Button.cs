using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Shell.TemporarySettings.PanelControls;

/// <summary>
/// A button that runs a button function. Declared from its callers: the properties they use.
/// </summary>
public class Button : PanelControl
{
    public string Color { get; set; } = string.Empty;
    public FontProperties Font { get; set; }
    public string Function { get; set; } = string.Empty;
    public IButtonFunctionParameters? Parameters { get; set; }
    public string Text { get; set; } = string.Empty;
}
