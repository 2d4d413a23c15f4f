namespace Dorroza.Plugins.Printing;

/// <summary>
/// How a printer is connected. Declared from its callers: the members they use.
/// </summary>
public enum PrinterInterfaceType
{
    UsbTcpEthernet
}
