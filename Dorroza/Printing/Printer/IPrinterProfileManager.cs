/*
 * Ensures a printer's profile is applied, optionally forced; ProfileApplied carries an int.
 */
using Dorroza.Printing.Status;

namespace Dorroza.Printing.Printer;

interface IPrinterProfileManager
{
  event Action<int> ProfileApplied;
  Task EnsureProfileAppliedAsync(IPrinter printer, bool force, CancellationToken cancellationToken);
}
