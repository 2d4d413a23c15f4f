using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The table to open, or none to choose one. Declared from its callers: the properties they use.
/// </summary>
public class OpenTableParameters : IButtonFunctionParameters
{
    public Guid? TableId { get; set; }
}
