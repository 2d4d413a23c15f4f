namespace Dorroza.Ordering;

/// <summary>
/// A request to send a party's orders. Declared from its callers: the properties they use.
/// </summary>
public class SendParty
{
    public Guid PartyId { get; set; }
    public DateTimeOffset Time { get; set; }
}
