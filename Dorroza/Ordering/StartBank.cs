namespace Dorroza.Ordering;

/// <summary>
/// A request to start an employee's bank. Declared from its callers: the properties they use.
/// </summary>
public class StartBank
{
    public Guid AssignedByEmployeeId { get; set; }
    public Guid AssignedToEmployeeId { get; set; }
    public Guid BankId { get; set; }
    public Guid? CashDrawerId { get; set; }
    public int DeviceId { get; set; }
    public decimal StartingBank { get; set; }
    public Guid? TillId { get; set; }
    public DateTimeOffset Time { get; set; }
}
