/*
 * Hands a print job to the device with the given number.
 */
namespace Dorroza.Printing.Peering;

interface IPrintJobsServiceClient
{
  Task AddPrintJobAsync(int device, PrintJob printJob, CancellationToken cancellationToken);
}
