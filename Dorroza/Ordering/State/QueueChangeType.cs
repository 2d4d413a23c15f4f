namespace Dorroza.Ordering.State;

/// <summary>
/// What changed in a queue. Declared from its callers: nothing of this program calls it.
/// </summary>
public enum QueueChangeType
{
    PartyAdded,
    PartyRemoved,
    PartyUpdated,
    Add,
    PartAdded,
    PartRemoved,
    PartUpdated,
    Remove,
    Update
}
