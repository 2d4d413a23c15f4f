namespace Dorroza.Shell.Views.Components;

/// <summary>
/// The time in the party navigator's footer. Declared from its callers: nothing of this program
/// calls it.
/// </summary>
public class TimeComponent : ComponentBase
{
}
