namespace Dorroza.Plugins.Scanning;

/// <summary>
/// The handshake of a serial scanner. Declared from its callers: the members they use.
/// </summary>
public enum ScannerHandshake
{
    None
}
