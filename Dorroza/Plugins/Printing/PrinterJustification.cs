namespace Dorroza.Plugins.Printing;

/// <summary>
/// How a printer justifies its lines. Declared from its callers: the members they use.
/// </summary>
public enum PrinterJustification
{
    None,
    Left,
    Center,
    Right
}
