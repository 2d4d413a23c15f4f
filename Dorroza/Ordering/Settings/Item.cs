namespace Dorroza.Ordering.Settings;

/// <summary>
/// An item with its catalog and ordering settings. Declared from its callers: the members they use.
/// </summary>
public class Item
{
    public Item(Dorroza.Settings.Catalog.Site.Item catalogItem, Catalog.Site.OrderingItem orderingItem)
    {
        CatalogItem = catalogItem;
        OrderingItem = orderingItem;
    }
    public Dorroza.Settings.Catalog.Site.Item CatalogItem { get; }
    public Catalog.Site.OrderingItem OrderingItem { get; }
}
