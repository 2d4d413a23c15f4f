using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The button functions a macro runs in turn. Declared from its callers: the properties they use.
/// </summary>
public class MacroParameters : IButtonFunctionParameters
{
    public List<MacroStep> Steps { get; set; } = new List<MacroStep>();
}
