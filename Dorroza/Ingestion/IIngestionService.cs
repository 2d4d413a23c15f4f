/*
 * Starts and stops ingestion as a whole, and raises its failures.
 */
namespace Dorroza.Ingestion;

public interface IIngestionService
{
    event Action<IIngestionFailure>? IngestionFailed;
    Task InitializeAsync(CancellationToken cancellationToken);
    Task TerminateAsync();
}
