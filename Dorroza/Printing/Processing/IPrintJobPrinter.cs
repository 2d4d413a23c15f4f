/*
 * Owns the set of printers and prints jobs on them, local or remote, returning a PrintResult.
 * Printer and endpoint changes are reported through the On methods, and ProcessPrinterChanges
 * handles them.
 */
using Dorroza.Printing.Printer;

namespace Dorroza.Printing.Processing;

interface IPrintJobPrinter
{
  IReadOnlyList<int> ChangedPrinters { get; }
  int PrinterCount { get; }
  /// <summary>
  /// Returns the nullable five-value Status.PrinterStatus, not the printer-level enum.
  /// </summary>
  Task<Status.PrinterStatus?> GetPrinterStatusAsync(int printer, CancellationToken cancellationToken);
  int[] GetPrinterNumbers();
  IEnumerable<IPrinter> GetPrinters();
  void Initialize();
  bool IsRemotePrinter(int printer);
  bool OnIPEndpointChanged(int ipEndpoint);
  void OnPrinterChanged(int printer);
  Task<PrintResult> PrintAsync(PrintJob printJob, CancellationToken cancellationToken);
  void ProcessPrinterChanges();
  void Terminate();
}
