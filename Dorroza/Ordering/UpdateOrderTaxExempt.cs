namespace Dorroza.Ordering;

/// <summary>
/// A request to make an order tax exempt or not. Declared from its callers: the properties they use.
/// </summary>
public class UpdateOrderTaxExempt
{
    public Guid OrderId { get; set; }
    public bool TaxExempt { get; set; }
    public string TaxExemptId { get; set; }
}
