namespace Dorroza.Ordering.Settings.Site;

/// <summary>
/// A queue of parties. Declared from its callers: the properties they use.
/// </summary>
public class Queue
{
    public DateTimeOffset? Deleted { get; set; }
    public Guid Id { get; set; }
    public string Name { get; set; }
}
