namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A table of an area. Declared from its callers: the properties they use.
/// </summary>
public class Table
{
    public Guid AreaId { get; set; }
    public bool Deleted { get; set; }
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public int Size { get; set; }
}
