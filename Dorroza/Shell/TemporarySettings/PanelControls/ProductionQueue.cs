namespace Dorroza.Shell.TemporarySettings.PanelControls;

/// <summary>
/// A production queue. Declared from its callers.
/// </summary>
public class ProductionQueue : PanelControl
{
}
