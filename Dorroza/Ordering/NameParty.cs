namespace Dorroza.Ordering;

/// <summary>
/// A request to name a party. Declared from its callers: the properties they use.
/// </summary>
public class NameParty
{
    public string Name { get; set; }
    public Guid PartyId { get; set; }
}
