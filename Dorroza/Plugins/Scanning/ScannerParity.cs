namespace Dorroza.Plugins.Scanning;

/// <summary>
/// The parity of a serial scanner. Declared from its callers: the members they use.
/// </summary>
public enum ScannerParity
{
    None
}
