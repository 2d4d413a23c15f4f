namespace Dorroza.Ordering;

/// <summary>
/// A request to change an order item's quantity. Declared from its callers: the properties they use.
/// </summary>
public class UpdateQuantityOnItem
{
    public Guid OrderId { get; set; }
    public Guid OrderItemId { get; set; }
    public int Quantity { get; set; }
}
