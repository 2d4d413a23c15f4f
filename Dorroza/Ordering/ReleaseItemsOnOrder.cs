namespace Dorroza.Ordering;

/// <summary>
/// A request to release held items of an order. Declared from its callers: the properties they use.
/// </summary>
public class ReleaseItemsOnOrder
{
    public bool AllItems { get; set; }
    public Guid EmployeeId { get; set; }
    public Guid OrderId { get; set; }
    public List<Guid> OrderItemIds { get; set; }
}
