/*
 * Fetches all printer status details from the numbered device, as an int-keyed map.
 */
using Dorroza.Printing.Status;

namespace Dorroza.Printing.Peering;

interface IPrinterStatusServiceClient
{
  Task<Dictionary<int, PrinterStatusDetails>> GetAllPrinterStatusesAsync(int device, CancellationToken cancellationToken);
}
