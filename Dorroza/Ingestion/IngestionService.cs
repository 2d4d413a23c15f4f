/*
 * Starts and stops every supplied ingestor one at a time, awaiting each before the next, and
 * relays their failures through one event. If one ingestor throws, the ingestors after it are not
 * reached.
 */
namespace Dorroza.Ingestion;

internal class IngestionService : IIngestionService
{
    private readonly IIngestor[] _ingestors;

    public IngestionService(IEnumerable<IIngestor> ingestors)
    {
        // Materialized once so that start and stop walk the same ingestors in the same order.
        _ingestors = ingestors.ToArray();
    }

    public event Action<IIngestionFailure>? IngestionFailed;

    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        foreach (var ingestor in _ingestors)
        {
            // Subscribed before initializing so that failures raised during startup are relayed.
            ingestor.IngestionFailed += Ingestor_IngestionFailed;
            await ingestor.InitializeAsync(cancellationToken);
        }
    }

    public async Task TerminateAsync()
    {
        foreach (var ingestor in _ingestors)
        {
            ingestor.IngestionFailed -= Ingestor_IngestionFailed;
            await ingestor.TerminateAsync();
        }
    }

    private void Ingestor_IngestionFailed(IIngestionFailure failure)
    {
        IngestionFailed?.Invoke(failure);
    }
}
