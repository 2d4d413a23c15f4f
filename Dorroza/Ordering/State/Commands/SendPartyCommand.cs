namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Sends every order of a party. Declared from its handler: nothing of this program calls it.
/// </summary>
public class SendPartyCommand : PartyCommand
{
    public DateTimeOffset Time { get; set; }
}
