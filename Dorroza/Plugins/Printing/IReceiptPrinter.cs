using Dorroza.Plugins.CashDrawer;

namespace Dorroza.Plugins.Printing;

/// <summary>
/// A receipt printer, which also opens the cash drawer on it. Declared from its callers: the members they call.
/// </summary>
public interface IReceiptPrinter : ICashDrawer
{
    bool Bold { get; set; }
    bool DoubleHeight { get; set; }
    bool DoubleWidth { get; set; }
    bool FontB { get; set; }
    PrinterJustification Justification { get; set; }
    bool Red { get; set; }
    bool Reverse { get; set; }
    void Cut();
    void Initialize(PrinterSettings settings);
    void PrintBarcode(string data, BarcodeSymbology symbology);
    void PrintCenteredLine(string text);
    void PrintFilledLine(char character);
    void PrintImage(byte imageNumber);
    void PrintLeftCenterRight(string left, string center, string right);
    void PrintLeftRight(string left, string right);
    void PrintLine(string text);
    void PrintLineFeed(int count);
    void PrintQRCode(string data);
    void PrintRight(string text);
}
