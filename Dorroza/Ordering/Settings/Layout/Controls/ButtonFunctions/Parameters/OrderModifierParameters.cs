using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The modifier to order. Declared from its callers: the properties they use.
/// </summary>
public class OrderModifierParameters : IButtonFunctionParameters
{
    public Guid ItemId { get; set; }
}
