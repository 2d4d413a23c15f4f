/*
 * Adds access to every local printer's status details, keyed by int.
 */
namespace Dorroza.Printing.Status;

interface IPrinterStatusServiceInternal : IPrinterStatusService
{
  Dictionary<int, PrinterStatusDetails> GetAllLocalStatuses();
}
