using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The modifier code to use. Declared from its callers: the properties they use.
/// </summary>
public class ModifierCodeParameters : IButtonFunctionParameters
{
    public Guid ModifierCodeId { get; set; }
}
