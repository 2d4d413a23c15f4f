namespace Dorroza.Shell.Views.Components;

/// <summary>
/// The toolbar below a screen. Declared from its callers: nothing of this program calls it.
/// </summary>
public class ToolbarComponent : ComponentBase
{
}
