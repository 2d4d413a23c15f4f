namespace Dorroza.Shell.Models.ScreenViews;

/// <summary>
/// A screen as it is shown. Declared from its callers: the properties they use.
/// </summary>
public class ScreenView
{
    public string Color { get; set; }
    public int Height { get; set; }
    public Guid Id { get; set; }
    public string Name { get; set; }
    public List<PanelView> Panels { get; set; } = new List<PanelView>();
    public int Width { get; set; }
}
