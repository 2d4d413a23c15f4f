using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Generation.Resolution;

/// <summary>
/// Fixes a document before resolution and returns a new one.
/// </summary>
public interface IDocumentPreprocessor
{
    /// <summary>
    /// Returns a new document with common problems fixed (no side-effects)
    /// </summary>
    Document Execute(Document document);
}
