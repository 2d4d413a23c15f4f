using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// Whether released items are sent. Declared from its callers: the properties they use.
/// </summary>
public class ReleaseItemsParameters : IButtonFunctionParameters
{
    public bool SendOnRelease { get; set; }
}
