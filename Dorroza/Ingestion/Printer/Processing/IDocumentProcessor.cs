using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Processing;

/// <summary>
/// Queues documents and processes them as a background loop.
/// </summary>
internal interface IDocumentProcessor
{
    Guid? Application { get; set; }

    /// <summary>
    /// Number of documents still waiting to be processed.
    /// </summary>
    int QueueCount { get; }

    /// <summary>
    /// Raised for each document that fails ingestion.
    /// </summary>
    event Action<PrinterIngestionFailure>? ProcessingFailed;

    /// <summary>
    /// Queues the document to be generated and printed. Flushes all queued documents to the printer.
    /// </summary>
    void Queue(Document document, bool clearPhone = false);

    /// <summary>
    /// Starts flushing stored documents every minute (for now) and starts the file watcher. Does not flush queued documents.
    /// </summary>
    void Start();

    /// <summary>
    /// Stops flushing documents and stops the file watcher. Does not flush queued documents.
    /// </summary>
    void Stop();
}
