namespace Dorroza.Ordering.State;

/// <summary>
/// The status of a table. Declared from its callers: nothing of this program calls it.
/// </summary>
public enum TableStatus
{
    Clean,
    Seated,
    Free,
    Occupied,
    Unoccupied
}
