using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// Whether a new tab asks for a name. Declared from its callers: the properties they use.
/// </summary>
public class NewTabParameters : IButtonFunctionParameters
{
    public bool PromptForName { get; set; }
}
