/*
 * Starts asynchronously with cancellation, and stops asynchronously.
 */
namespace Dorroza.Ingestion.Printer;

internal interface IRunner
{
    Task StartAsync(CancellationToken cancellationToken);

    Task StopAsync();
}
