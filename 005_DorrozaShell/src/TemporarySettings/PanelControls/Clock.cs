namespace Dorroza.Shell.TemporarySettings.PanelControls;

/// <summary>
/// A clock. Declared from its callers.
/// </summary>
public class Clock : PanelControl
{
}
