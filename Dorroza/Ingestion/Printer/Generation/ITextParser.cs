/*
 * Parses a TextBlock against a Text template into ParsedText.
 */
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation;

public interface ITextParser
{
    ParsedText Parse(
        Printing.Templates.Elements.Text template,
        TextBlock document);
}
