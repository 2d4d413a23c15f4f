namespace Dorroza.Ordering.Settings.Site;

/// <summary>
/// A reason for voiding an item. Declared from its callers: the properties they use.
/// </summary>
public class VoidReason
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
