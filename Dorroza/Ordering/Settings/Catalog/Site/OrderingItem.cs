namespace Dorroza.Ordering.Settings.Catalog.Site;

/// <summary>
/// An item's ordering settings. Declared from its callers: the properties they use.
/// </summary>
public class OrderingItem
{
    public List<Guid> ModifierGroups { get; set; }
    public decimal Price { get; set; }
}
