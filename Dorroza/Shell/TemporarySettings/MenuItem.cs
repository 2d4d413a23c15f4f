namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// An item of a menu category. Declared from its callers: the properties they use.
/// </summary>
public class MenuItem
{
    public Guid Id { get; set; }
    public Guid ItemId { get; set; }
    public string Name { get; set; } = string.Empty;
    public List<MenuItemOption> Options { get; set; } = new List<MenuItemOption>();
    public decimal Price { get; set; }
}
