using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The cash drawer to open. Declared from its callers: the properties they use.
/// </summary>
public class NoSaleParameters : IButtonFunctionParameters
{
    public Guid CashDrawerId { get; set; }
}
