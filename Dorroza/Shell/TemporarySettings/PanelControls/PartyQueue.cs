namespace Dorroza.Shell.TemporarySettings.PanelControls;

/// <summary>
/// A queue of parties. Declared from its callers.
/// </summary>
public class PartyQueue : PanelControl
{
}
