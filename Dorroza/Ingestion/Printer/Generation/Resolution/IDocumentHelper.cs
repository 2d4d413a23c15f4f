using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Generation.Resolution;

/// <summary>
/// Line tests used while matching document lines against template lines.
/// </summary>
public interface IDocumentHelper
{
    /// <summary>
    /// Determines whether the line contains repeated filler chars to the end of the width
    /// </summary>
    bool IsFill(Line line, string fill);

    /// <summary>
    /// Determines whether the line is empty or full of spaces
    /// </summary>
    bool IsWhitespace(Line document);
}
