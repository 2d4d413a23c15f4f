/*
 * Builds a TokenExtractor for one document text block and its template elements. Every extractor
 * shares the one replaceable validator given to this factory.
 */
using Dorroza.Ingestion.Printer.Generation.Replaceables;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation.Resolution;

using Text = Dorroza.Printing.Templates.Elements.Text;

internal class TokenExtractorFactory(IReplaceableValidator replaceableValidator) : ITokenExtractorFactory
{
    private readonly IReplaceableValidator _replaceableValidator = replaceableValidator;

    public ITokenExtractor CreateExtractor(TextBlock documentText, IReadOnlyList<Text> templateElements)
    {
        return new TokenExtractor(documentText, templateElements, _replaceableValidator);
    }
}
