namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Sets whether an order is tax exempt. Declared from its handler: nothing of this program calls it.
/// </summary>
public class UpdateOrderTaxExemptCommand : OrderCommand
{
    public bool TaxExempt { get; set; }
    public string TaxExemptId { get; set; }
}
