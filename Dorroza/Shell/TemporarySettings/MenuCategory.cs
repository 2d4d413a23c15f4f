namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A category of a menu. Declared from its callers: the properties they use.
/// </summary>
public class MenuCategory
{
    public Guid Id { get; set; }
    public List<MenuItem> Items { get; set; } = new List<MenuItem>();
    public string Name { get; set; } = string.Empty;
}
