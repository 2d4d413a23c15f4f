using Dorroza.Printing.Documents;

namespace Dorroza.Shell.Utilities;

/// <summary>
/// Renders a print document as HTML.
/// </summary>
internal interface IDocumentConverter
{
    MarkupString ToHtml(Document document);
}
