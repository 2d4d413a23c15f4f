namespace Dorroza.Ordering;

/// <summary>
/// A request to send an order. Declared from its callers: the properties they use.
/// </summary>
public class SendOrder
{
    public bool LimitItems { get; set; }
    public Guid OrderId { get; set; }
    public List<Guid> OrderItemIds { get; set; }
    public DateTimeOffset Time { get; set; }
}
