namespace Dorroza.Ordering;

/// <summary>
/// A request to split an order item. Declared from its callers: the properties they use.
/// </summary>
public class SplitItemOnOrder
{
    public Guid? ApprovedByEmployeeId { get; set; }
    public Guid EmployeeId { get; set; }
    public List<Guid> NewEntryIds { get; set; }
    public Guid OrderId { get; set; }
    public Guid OrderItemId { get; set; }
    public byte SplitCount { get; set; }
    public Guid SplitItemId { get; set; }
}
