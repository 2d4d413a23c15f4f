namespace Dorroza.Ordering;

/// <summary>
/// A request to reopen an order. Declared from its callers: the properties they use.
/// </summary>
public class ReopenOrder
{
    public Guid? BankId { get; set; }
    public int DeviceId { get; set; }
    public Guid EmployeeId { get; set; }
    public bool MakeTab { get; set; }
    public Guid OrderId { get; set; }
    public Guid? TableId { get; set; }
}
