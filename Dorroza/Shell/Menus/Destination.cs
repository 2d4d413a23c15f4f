namespace Dorroza.Shell.Menus;

/// <summary>
/// A destination a menu belongs to. Declared from its callers.
/// </summary>
public class Destination
{
}
