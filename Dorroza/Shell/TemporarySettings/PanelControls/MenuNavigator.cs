namespace Dorroza.Shell.TemporarySettings.PanelControls;

/// <summary>
/// The navigator of a menu's categories and items. Declared from its callers: the properties they use.
/// </summary>
public class MenuNavigator : PanelControl
{
    public int CategoryButtonHeight { get; set; }
    public int CategoryButtonWidth { get; set; }
    public int CategoryRows { get; set; }
    public int ItemButtonHeight { get; set; }
    public int ItemButtonWidth { get; set; }
}
