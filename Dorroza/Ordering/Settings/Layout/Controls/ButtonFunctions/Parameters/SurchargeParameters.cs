using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The surcharge to apply, or none to choose one. Declared from its callers: the properties they use.
/// </summary>
public class SurchargeParameters : IButtonFunctionParameters
{
    public Guid? SurchargeId { get; set; }
}
