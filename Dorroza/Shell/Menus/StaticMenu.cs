namespace Dorroza.Shell.Menus;

/// <summary>
/// A fixed menu of a destination or device. Declared from its callers.
/// </summary>
public class StaticMenu
{
}
