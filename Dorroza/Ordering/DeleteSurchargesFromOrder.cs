namespace Dorroza.Ordering;

/// <summary>
/// A request to delete surcharges from an order. Declared from its callers: the properties they use.
/// </summary>
public class DeleteSurchargesFromOrder
{
    public Guid OrderId { get; set; }
    public List<Guid> SurchargeIds { get; set; }
}
