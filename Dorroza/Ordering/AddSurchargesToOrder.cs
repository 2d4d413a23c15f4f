namespace Dorroza.Ordering;

/// <summary>
/// A request to add surcharges to an order. Declared from its callers: the properties they use.
/// </summary>
public class AddSurchargesToOrder
{
    public Guid OrderId { get; set; }
    public List<OrderSurcharge> Surcharges { get; set; }
}
