/*
 * Creates a token extractor that pairs one document text block with a read-only list of template
 * Text elements.
 */
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation.Resolution;

using Text = Dorroza.Printing.Templates.Elements.Text;

internal interface ITokenExtractorFactory
{
    ITokenExtractor CreateExtractor(TextBlock documentText, IReadOnlyList<Text> templateElements);
}
