/*
 * Persists three kinds of data: print jobs and route jobs, each added and deleted by Guid in its
 * own set; reroutes, added, updated and read by source printer; and printer identities, saved and
 * read by printer number.
 */
using System.Threading;
using Dorroza.Persistence;

namespace Dorroza.Printing.Persistence;

interface IPrintRepository : Dorroza.Persistence.IRepository
{
  Task AddPrintAsync(PrintJob printJob);
  Task AddRouteAsync(PrintJob printJob);
  Task AddReroutingAsync(Rerouting rerouting);
  Task DeletePrintAsync(Guid id);
  Task DeleteRouteAsync(Guid id);
  Task<PrinterIdentity> GetPrinterIdentityAsync(int printer, CancellationToken cancellationToken);
  /// <summary>
  /// Single lookup by source printer, whereas GetReroutingsAsync returns them all.
  /// </summary>
  Task<Rerouting> GetReroutingAsync(int sourcePrinter);
  Task<List<Rerouting>> GetReroutingsAsync(CancellationToken cancellationToken);
  Task<List<PrintJob>> GetPrintingAsync(CancellationToken cancellationToken);
  Task<List<PrintJob>> GetRoutingAsync(CancellationToken cancellationToken);
  Task SavePrinterIdentityAsync(PrinterIdentity printerIdentity, CancellationToken cancellationToken);
  Task UpdateReroutingAsync(Rerouting rerouting);
}
