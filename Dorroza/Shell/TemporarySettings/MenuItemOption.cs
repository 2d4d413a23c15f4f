namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// An option of a menu item. Declared from its callers: the properties they use.
/// </summary>
public class MenuItemOption
{
    public Guid ItemId { get; set; }
    public string Name { get; set; } = string.Empty;
    public decimal Price { get; set; }
}
