/*
 * Watches printer status; EvaluateAsync runs a check and returns an optional int.
 */
namespace Dorroza.Printing.Status;

interface IPrinterStatusMonitor
{
  Task InitializeAsync(CancellationToken cancellationToken);
  Task<int?> EvaluateAsync(CancellationToken cancellationToken);
}
