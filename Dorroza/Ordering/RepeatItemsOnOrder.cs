namespace Dorroza.Ordering;

/// <summary>
/// A request to order items again. Declared from its callers: the properties they use.
/// </summary>
public class RepeatItemsOnOrder
{
    public List<Guid> NewEntryIds { get; set; }
    public Guid OrderId { get; set; }
    public List<Guid> OrderItemIds { get; set; }
}
