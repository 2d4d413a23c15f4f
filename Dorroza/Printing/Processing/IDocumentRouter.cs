/*
 * Accepts documents or prepared print jobs for routing; ProcessAsync returns an optional int and
 * PrintJobCount gives the backlog.
 */
namespace Dorroza.Printing.Processing;

interface IDocumentRouter
{
  int PrintJobCount { get; }
  Task AddAsync(Documents.Document document, int printer);
  Task AddAsync(PrintJob printJob);
  Task InitializeAsync(CancellationToken cancellationToken);
  Task<int?> ProcessAsync(CancellationToken cancellationToken);
}
