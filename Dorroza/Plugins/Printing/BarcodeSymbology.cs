namespace Dorroza.Plugins.Printing;

/// <summary>
/// The symbology of a printed barcode. Declared from its callers: the members they use.
/// </summary>
public enum BarcodeSymbology
{
    Undefined
}
