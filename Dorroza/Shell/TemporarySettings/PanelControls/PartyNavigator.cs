namespace Dorroza.Shell.TemporarySettings.PanelControls;

/// <summary>
/// The navigator of the current party's orders. Declared from its callers.
/// </summary>
public class PartyNavigator : PanelControl
{
}
