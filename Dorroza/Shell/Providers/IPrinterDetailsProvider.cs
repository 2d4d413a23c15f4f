namespace Dorroza.Shell.Providers;

/// <summary>
/// The site's printers as the device shows them.
/// </summary>
internal interface IPrinterDetailsProvider
{
    List<PrinterDetails> GetPrinters();
    PrinterDetails GetPrinter(int number);
}
