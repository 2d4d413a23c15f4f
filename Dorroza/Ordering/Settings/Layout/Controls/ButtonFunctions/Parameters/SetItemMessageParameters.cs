using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The message to put on an item, or none to type one. Declared from its callers: the properties they use.
/// </summary>
public class SetItemMessageParameters : IButtonFunctionParameters
{
    public string Message { get; set; }
}
