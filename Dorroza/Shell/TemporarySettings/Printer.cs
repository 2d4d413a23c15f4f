using Dorroza.Plugins.Printing;

namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A printer of a device. Declared from its callers: the properties they use.
/// </summary>
public class Printer
{
    public string Address { get; set; } = string.Empty;
    public int BaudRate { get; set; }
    public int ComPort { get; set; }
    public Guid DeviceId { get; set; }
    public PrinterHandshake Handshake { get; set; }
    public Guid Id { get; set; }
    public PrinterInterfaceType InterfaceType { get; set; }
    public string Model { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public PrinterParity Parity { get; set; }
    public Guid PrinterPluginId { get; set; }
    public PrinterImageNumber StoredImageNumber { get; set; }
    public int Width { get; set; }
}
