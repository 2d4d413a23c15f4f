namespace Dorroza.Plugins.Printing;

/// <summary>
/// The parity of a serial printer. Declared from its callers: the members they use.
/// </summary>
public enum PrinterParity
{
    None
}
