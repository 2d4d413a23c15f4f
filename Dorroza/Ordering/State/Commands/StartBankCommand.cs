namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Starts a bank for an employee, with a till and cash drawer when given. Declared from its handler: nothing of this program calls it.
/// </summary>
public class StartBankCommand : BankCommand
{
    public Guid AssignedToEmployeeId { get; set; }
    public Guid? CashDrawerId { get; set; }
    public Guid DeviceId { get; set; }
    public decimal StartingBank { get; set; }
    public Guid? TillId { get; set; }
    public DateTimeOffset Time { get; set; }
}
