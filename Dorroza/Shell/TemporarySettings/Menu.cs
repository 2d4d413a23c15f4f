namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A menu of categories. Declared from its callers: the properties they use.
/// </summary>
public class Menu
{
    public List<MenuCategory> Categories { get; set; } = new List<MenuCategory>();
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
}
