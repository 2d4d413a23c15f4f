namespace Dorroza.Ordering;

/// <summary>
/// A request to void items of an order. Declared from its callers: the properties they use.
/// </summary>
public class VoidItemsFromOrder
{
    public Guid BankId { get; set; }
    public int DeviceId { get; set; }
    public Guid EmployeeId { get; set; }
    public Guid OrderId { get; set; }
    public List<Guid> OrderItemIds { get; set; }
    public DateTimeOffset Time { get; set; }
    public Guid? VoidReasonId { get; set; }
}
