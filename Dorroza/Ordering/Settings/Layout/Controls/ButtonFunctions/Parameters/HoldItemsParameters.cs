using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// Which items to hold and when they are released. Declared from its callers: the properties they use.
/// </summary>
public class HoldItemsParameters : IButtonFunctionParameters
{
    public Clusivity Clusivity { get; set; }
    public byte? Minutes { get; set; }
    public ReleaseType ReleaseType { get; set; }
}
