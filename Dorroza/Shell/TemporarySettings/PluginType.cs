namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// The kind of a hardware plugin. Declared from its callers: the members they use.
/// </summary>
public enum PluginType
{
    CashDrawer,
    Printer,
    Scanner
}
