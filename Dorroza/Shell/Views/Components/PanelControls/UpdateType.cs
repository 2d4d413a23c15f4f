namespace Dorroza.Shell.Views.Components.PanelControls;

/// <summary>
/// What a panel button updates for. Declared from its callers: nothing of this program calls it.
/// </summary>
public enum UpdateType
{
    All,
    OrderChanged,
    OrderUpdated,
    PartyChanged,
    PartyUpdated,
    SelectionsChanged,
    UIUpdated
}
