/*
 * Public entry to printing: callers route a document to a numbered printer, read the queue count
 * and a printer's status, add, delete and list reroutes between printers, and subscribe to
 * profile, status, queue-count and rerouting events. An internal extension of the interface gives
 * callers inside the library a separate path that prints an already built job.
 */
using Dorroza.Printing.Status;

namespace Dorroza.Printing;

public interface IPrintingService
{
  event Action<int> PrinterProfileApplied;
  event Action<PrinterStatusChange> PrinterStatusChanged;
  event Action<int> PrintQueueCountChanged;
  event Action ReroutingChanged;
  Task ApplyPrinterProfilesAsync(CancellationToken cancellationToken = default);
  /// <summary>
  /// Qualified because inside Dorroza.Printing the bare name Printer binds to the
  /// Dorroza.Printing.Printer namespace, not to the settings type.
  /// </summary>
  Settings.Site.Printer GetPrinter(int station);
  Settings.Site.Printer GetPrinter();
  Task InitializeAsync(CancellationToken cancellationToken);
  int PrintQueueCount { get; }
  Task RouteAsync(Documents.Document document, int printer);
  Task TerminateAsync();
  PrinterStatus GetPrinterStatus(int printer);
  Task<bool> AddRerouteAsync(int sourcePrinter, int targetPrinter);
  Task DeleteRerouteAsync(int sourcePrinter);
  List<Rerouting> GetAllReroutes();
}

/// <summary>
/// Takes a prepared PrintJob rather than a Document plus printer number, and adds a Loaded event.
/// </summary>
internal interface IPrintingServiceInternal : IPrintingService
{
  event Action Loaded;
  
  Task PrintAsync(PrintJob printJob);
}
