namespace Dorroza.Ordering.State;

/// <summary>
/// What changed on a party. Declared from its callers: nothing of this program calls it.
/// </summary>
public enum PartyChangedType
{
    NameChanged,
    OrderAdded,
    PartyMoved
}
