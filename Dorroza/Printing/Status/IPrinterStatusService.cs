/*
 * Tracks status per printer number, read as details or as the five-value PrinterStatus, set
 * directly, with changes announced through PrinterStatusChanged.
 */
namespace Dorroza.Printing.Status;

interface IPrinterStatusService
{
  event Action<PrinterStatusChange> PrinterStatusChanged;
  
  void Initialize();
  
  // Abfrage
  PrinterStatusDetails GetDetails(int printer);
  PrinterStatus GetStatus(int printer);

  // Setzen
  void SetStatus(int printer, PrinterStatus status);
}
