using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// How an order is closed. Declared from its callers: the properties they use.
/// </summary>
public class CloseOrderParameters : IButtonFunctionParameters
{
    public bool ShowChangeDue { get; set; }
}
