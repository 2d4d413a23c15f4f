namespace Dorroza.Ordering;

/// <summary>
/// Items to move from one order to another. Declared from its callers: the properties they use.
/// </summary>
public class MoveItemDetail
{
    public bool CreateOrder { get; set; }
    public Guid FromOrderId { get; set; }
    public List<Guid> OrderItemIds { get; set; } = new List<Guid>();
    public Guid ToOrderId { get; set; }
}
