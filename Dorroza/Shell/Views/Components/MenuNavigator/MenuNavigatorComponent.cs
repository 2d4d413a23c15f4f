namespace Dorroza.Shell.Views.Components.MenuNavigator;

/// <summary>
/// A panel's menu navigator. Declared from its callers: nothing of this program calls it.
/// </summary>
public class MenuNavigatorComponent : ComponentBase
{
    [Parameter]
    public TemporarySettings.PanelControls.MenuNavigator Settings { get; set; }
}
