namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// The kind of a cash drawer. Declared from its callers: the members they use.
/// </summary>
public enum DrawerType
{
    None,
    PrinterInterface
}
