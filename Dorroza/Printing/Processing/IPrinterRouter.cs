/*
 * Decides which printer receives a job: DetermineRoute maps a printer number to an int target
 * using reroutes from a source printer to a target printer, which can be added, deleted and
 * listed, with changes raising ReroutingChanged.
 */
using System.Threading;
using Dorroza.Persistence;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Peering;
using Dorroza.Printing.Persistence;
using Dorroza.Printing.Printer;
using Dorroza.Printing.Status;

namespace Dorroza.Printing.Processing;

interface IPrinterRouter
{
  Task InitializeAsync(CancellationToken cancellationToken);
  
  int DetermineRoute(int printer);
  
  Task<bool> AddRerouteAsync(int sourcePrinter, int targetPrinter);
  Task DeleteRerouteAsync(int sourcePrinter);
  /// <summary>
  /// Filtering defaults to true, so callers must pass false to get the unfiltered list.
  /// </summary>
  List<Rerouting> GetAllReroutes(bool onlyReroutedPrinters = true);
  
  event Action ReroutingChanged;
  Task AddLocalRoutesAsync(List<Rerouting> reroutings);
}
