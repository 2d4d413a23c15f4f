namespace Dorroza.Plugins.Printing;

/// <summary>
/// The handshake of a serial printer. Declared from its callers: the members they use.
/// </summary>
public enum PrinterHandshake
{
    None
}
