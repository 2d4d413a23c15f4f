namespace Dorroza.Settings.Catalog.Site;

/// <summary>
/// An item of the site's catalog. Declared from its callers: the properties they use.
/// </summary>
public class Item
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
