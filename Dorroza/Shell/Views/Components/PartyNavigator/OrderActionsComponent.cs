namespace Dorroza.Shell.Views.Components.PartyNavigator;

/// <summary>
/// The menu of an order in the party navigator. Declared from its callers: nothing of this
/// program calls it.
/// </summary>
public class OrderActionsComponent : ComponentBase
{
}
