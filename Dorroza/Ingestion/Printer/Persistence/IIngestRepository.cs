using Dorroza.Persistence;

namespace Dorroza.Ingestion.Printer.Persistence;

/// <summary>
/// Stores captured documents, and changes only persist when the context is flushed.
/// </summary>
internal interface IIngestRepository : IRepository
{
    /// <summary>
    /// Stages a new R-file, which will be saved when the context is flushed
    /// </summary>
    void AddDocument(DocumentInfo document);

    /// <summary>
    /// Returns every stored document, with a token to cancel the read.
    /// </summary>
    Task<DocumentInfo[]> GetDocumentsAsync(CancellationToken cancellationToken);
    
    /// <summary>
    /// Removes an R-file, which will be deleted when the context is flushed
    /// </summary>
    Task RemoveDocumentAsync(DocumentInfo document);
}
