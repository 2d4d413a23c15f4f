/*
 * Holds the print job queue: add, list, remove and process jobs, with a count and a change event.
 */
namespace Dorroza.Printing.Processing;

interface IPrintQueueProcessor
{
  int PrintJobCount { get; }
  event Action<int> PrintJobCountChanged;
  Task AddAsync(PrintJob printJob);
  List<PrintJob> GetQueuedJobs();
  Task InitializeAsync(CancellationToken cancellationToken);
  Task<int?> ProcessAsync(CancellationToken cancellationToken);
  Task RemoveAsync(PrintJob job);
  void Terminate();
}
