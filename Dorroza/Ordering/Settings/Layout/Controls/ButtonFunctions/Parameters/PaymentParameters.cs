using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The tender and amount of a payment. Declared from its callers: the properties they use.
/// </summary>
public class PaymentParameters : IButtonFunctionParameters
{
    public decimal? Amount { get; set; }
    public Guid TenderId { get; set; }
}
