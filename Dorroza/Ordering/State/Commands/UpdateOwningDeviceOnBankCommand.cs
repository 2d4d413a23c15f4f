namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Moves a bank to another device. Declared from its handler: nothing of this program calls it.
/// </summary>
public class UpdateOwningDeviceOnBankCommand : BankCommand
{
    public Guid DeviceId { get; set; }
    public bool IsForced { get; set; }
}
