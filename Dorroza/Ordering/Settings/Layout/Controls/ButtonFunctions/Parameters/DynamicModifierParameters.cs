using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The ingredient position a dynamic modifier button stands for. Declared from its callers: the properties they use.
/// </summary>
public class DynamicModifierParameters : IButtonFunctionParameters
{
    public int Position { get; set; }
}
