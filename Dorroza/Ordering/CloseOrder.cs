namespace Dorroza.Ordering;

/// <summary>
/// A request to close an order. Declared from its callers: the properties they use.
/// </summary>
public class CloseOrder
{
    public Guid EmployeeId { get; set; }
    public Guid OrderId { get; set; }
    public DateTimeOffset Time { get; set; }
}
