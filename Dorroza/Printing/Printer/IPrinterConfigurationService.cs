/*
 * Applies printer profiles; the operation takes a cancellation token.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Printing.Printer;

interface IPrinterConfigurationService
{
  Task ApplyProfilesAsync(CancellationToken cancellationToken);
}
