namespace Dorroza.Ordering;

/// <summary>
/// A request to change an order item's seat. Declared from its callers: the properties they use.
/// </summary>
public class UpdateSeatOnItem
{
    public Guid OrderId { get; set; }
    public Guid OrderItemId { get; set; }
    public byte? Seat { get; set; }
}
