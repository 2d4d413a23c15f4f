using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The destination of the order, or none to choose one. Declared from its callers: the properties they use.
/// </summary>
public class DestinationParameters : IButtonFunctionParameters
{
    public Guid? DestinationId { get; set; }
}
