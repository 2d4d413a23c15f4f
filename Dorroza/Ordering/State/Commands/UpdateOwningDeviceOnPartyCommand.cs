namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Moves a party to another device. Declared from its handler: nothing of this program calls it.
/// </summary>
public class UpdateOwningDeviceOnPartyCommand : PartyCommand
{
    public Guid DeviceId { get; set; }
    public bool IsForced { get; set; }
}
