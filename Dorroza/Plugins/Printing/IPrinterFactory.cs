namespace Dorroza.Plugins.Printing;

/// <summary>
/// A printer plugin. Declared from its callers: the members they call.
/// </summary>
public interface IPrinterFactory
{
    IReceiptPrinter? GetPrinter(string model, PrinterSettings settings);
}
