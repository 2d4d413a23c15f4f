namespace Dorroza.Ingestion;

/// <summary>
/// A failure of an ingestor to take in an order; each ingestor gives its own kind.
/// </summary>
public interface IIngestionFailure;
