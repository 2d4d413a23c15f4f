using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The script a button runs. Declared from its callers: the properties they use.
/// </summary>
public class ScriptParameters : IButtonFunctionParameters
{
    public string Code { get; set; }
}
