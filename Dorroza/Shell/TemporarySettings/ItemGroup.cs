namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A named group of items. Declared from its callers: the properties they use.
/// </summary>
public class ItemGroup
{
    public Guid Id { get; set; }
    public List<Guid> ItemIds { get; set; } = new List<Guid>();
    public string Name { get; set; } = string.Empty;
}
