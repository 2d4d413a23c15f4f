using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The quantity to enter, or none to type one. Declared from its callers: the properties they use.
/// </summary>
public class QuantityParameters : IButtonFunctionParameters
{
    public int? Quantity { get; set; }
}
