namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A screen of panels. Declared from its callers: the properties they use.
/// </summary>
public class Screen
{
    public string Color { get; set; } = string.Empty;
    public int Height { get; set; }
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public List<Guid> PanelIds { get; set; } = new List<Guid>();
    public int Width { get; set; }
}
