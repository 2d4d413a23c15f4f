namespace Dorroza.Ordering;

/// <summary>
/// A request to close a table. Declared from its callers: the properties they use.
/// </summary>
public class CloseTable
{
    public Guid TableId { get; set; }
}
