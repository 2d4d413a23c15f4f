namespace Dorroza.Ordering;

/// <summary>
/// A request to hold items of an order. Declared from its callers: the properties they use.
/// </summary>
public class HoldItemsOnOrder
{
    public byte? DelayMinutes { get; set; }
    public DateTimeOffset HoldTime { get; set; }
    public Guid OrderId { get; set; }
    public List<Guid> OrderItemIds { get; set; }
}
