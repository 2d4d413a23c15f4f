/*
 * Runs one rerouting coordination step; the call takes a cancellation token.
 */
namespace Dorroza.Printing.Processing;

interface IReroutingCoordinator
{
  Task ProcessAsync(CancellationToken cancellationToken);
}
