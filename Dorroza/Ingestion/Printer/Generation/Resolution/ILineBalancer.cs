using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Generation.Resolution;

/// <summary>
/// Aligns a document line with a template line before they are compared.
/// </summary>
public interface ILineBalancer
{
    /// <summary>
    /// Returns false when either line becomes empty (and therefore should be removed)
    /// </summary>
    bool Balance(Line document, Dorroza.Printing.Templates.Elements.Line template);

    /// <summary>
    /// Joins a document line with the line that follows it.
    /// </summary>
    void Merge(Line document);
}
