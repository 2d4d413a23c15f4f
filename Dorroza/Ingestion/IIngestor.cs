/*
 * One ingestion source: started, stopped, and raising its own failures.
 */
namespace Dorroza.Ingestion;

public interface IIngestor
{
    event Action<IIngestionFailure>? IngestionFailed;
    Task InitializeAsync(CancellationToken cancellationToken);
    Task TerminateAsync();
}
