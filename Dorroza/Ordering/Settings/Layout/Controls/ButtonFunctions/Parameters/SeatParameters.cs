using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The seat to put items on, or none to choose one. Declared from its callers: the properties they use.
/// </summary>
public class SeatParameters : IButtonFunctionParameters
{
    public byte? Seat { get; set; }
}
