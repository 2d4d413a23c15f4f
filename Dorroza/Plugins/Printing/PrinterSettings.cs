namespace Dorroza.Plugins.Printing;

/// <summary>
/// How a printer plugin reaches its printer. Declared from its callers: the properties they use.
/// </summary>
public class PrinterSettings
{
    public int BaudRate { get; set; }
    public int ComPort { get; set; }
    public int DataBits { get; set; }
    public PrinterHandshake Handshake { get; set; }
    public PrinterInterfaceType InterfaceType { get; set; }
    public string Location { get; set; } = string.Empty;
    public PrinterParity Parity { get; set; }
}
