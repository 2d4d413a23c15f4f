using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// Whether repeating an item asks for the quantity. Declared from its callers: the properties they use.
/// </summary>
public class RepeatItemParameters : IButtonFunctionParameters
{
    public bool PromptForQuantity { get; set; }
}
