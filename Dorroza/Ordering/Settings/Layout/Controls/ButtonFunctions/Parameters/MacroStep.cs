using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// A button function a macro runs. Declared from its callers: the properties they use.
/// </summary>
public class MacroStep
{
    public string Function { get; set; }
    public IButtonFunctionParameters Parameters { get; set; }
}
