namespace Dorroza.Shell.Views.Components.PartyNavigator;

/// <summary>
/// How the party navigator groups an order's items. Declared from its callers: nothing of this
/// program calls it.
/// </summary>
public enum PartyNavigatorItemGroupType
{
    None,
    Course,
    Seat
}
