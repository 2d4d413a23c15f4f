namespace Dorroza.Ordering;

/// <summary>
/// A request to delete items from an order. Declared from its callers: the properties they use.
/// </summary>
public class DeleteItemsFromOrder
{
    public Guid OrderId { get; set; }
    public List<Guid> OrderItemIds { get; set; }
}
