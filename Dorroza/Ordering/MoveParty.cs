namespace Dorroza.Ordering;

/// <summary>
/// A request to move a party to other tables. Declared from its callers: the properties they use.
/// </summary>
public class MoveParty
{
    public Guid PartyId { get; set; }
    public List<Guid> TableIds { get; set; }
}
