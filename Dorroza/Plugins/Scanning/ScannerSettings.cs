namespace Dorroza.Plugins.Scanning;

/// <summary>
/// How a scanner plugin reaches its scanner. Declared from its callers: the properties they use.
/// </summary>
public class ScannerSettings
{
    public int BaudRate { get; set; }
    public int ComPort { get; set; }
    public int DataBits { get; set; }
    public ScannerHandshake Handshake { get; set; }
    public ScannerInterfaceType InterfaceType { get; set; }
    public ScannerParity Parity { get; set; }
}
