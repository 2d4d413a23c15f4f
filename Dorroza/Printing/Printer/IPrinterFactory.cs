/*
 * CanCreate reports whether settings suit this factory; CreatePrinter builds a printer with an
 * endpoint.
 */
using Dorroza.Settings.Site;
using Dorroza.Site;

namespace Dorroza.Printing.Printer;

public interface IPrinterFactory
{
  bool CanCreate(Settings.Site.Printer settings);
  IPrinter CreatePrinter(Settings.Site.Printer settings, IPEndpoint ipEndpointSetting);
}
