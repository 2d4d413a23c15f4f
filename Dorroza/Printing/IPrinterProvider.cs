/*
 * Returns printer settings, either for a given station number or with no argument.
 */
using Dorroza.Settings.Site;
using Dorroza.Site;

namespace Dorroza.Printing;

interface IPrinterProvider
{
  Settings.Site.Printer GetPrinter(int station);
  Settings.Site.Printer GetPrinter();
}
