namespace Dorroza.Plugins.Scanning;

/// <summary>
/// How a scanner is connected. Declared from its callers: the members they use.
/// </summary>
public enum ScannerInterfaceType
{
    Serial
}
