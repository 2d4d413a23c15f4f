using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// Whether sending is limited to the selected items. Declared from its callers: the properties they use.
/// </summary>
public class SendOrderParameters : IButtonFunctionParameters
{
    public bool LimitToSelectedItems { get; set; }
}
