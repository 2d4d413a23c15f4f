/*
 * Builds a printer connection from an IP endpoint setting and a port.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Printing.Printer.Connections;

public interface IPrinterConnectionFactory
{
  IPrinterConnection CreateConnection(IPEndpoint ipEndpoint, int port);
}
