/*
 * Decides whether a document line, already balanced to the right block count, matches a template
 * line by walking template elements and document blocks side by side. Fill elements match by
 * repeated prefix and Text elements through the injected parser, while empty blocks are skipped
 * where the element or whole line is optional. A fill covering only the start of a block splits
 * that block inside the document line itself, so the caller keeps the extra block afterwards.
 */
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation.Resolution;

using Text = Dorroza.Printing.Templates.Elements.Text;

internal class LineComparer(ITextParser textParser) : ILineComparer
{
    private readonly ITextParser _textParser = textParser;

    public LineCompareResult Compare(Line template, Printing.Documents.Line document, string wrapSuffix, bool partial)
    {
        var t = 0;
        var d = 0;
        while (t < template.Elements.Count && d < document.Blocks.Count)
        {
            var element = template.Elements[t];
            var block = document.Blocks[d];
            var noText = block.Text == string.Empty;
            var bothOptional = template.Optional || IsOptional(element);
            // An empty block is accepted for an optional line or optional Text element and
            // consumes one element and one block.
            var missingOptional = noText && bothOptional;
            if (missingOptional)
            {
                t++;
                d++;
                continue;
            }
            var result = CompareText(element, block);
            switch (result)
            {
                case TextCompareResult.Full:
                    t++;
                    d++;
                    break;
                // A fill only matching the start of the block takes its repeats as a block of their
                // own, so the rest of the block is compared with the next element.
                case TextCompareResult.PartialDocument:
                    var fill = block.Clone();
                    while (block.Text.StartsWith(((Fill)element).Text!))
                    {
                        block.Text = block.Text[((Fill)element).Text!.Length..];
                    }
                    // E.g. fill "-" and block "----Total": stripping leaves "Total", the clone
                    // keeps the first four characters "----" and is inserted before the remainder,
                    // which d then points at.
                    fill.Text = fill.Text[..^block.Text.Length];
                    document.Blocks.Insert(d, fill);
                    t++;
                    d++;
                    break;
                case TextCompareResult.PartialTemplate:
                    d++;
                    break;
                default:
                    return LineCompareResult.None;
            }
        }
        // Both cursors must finish together, so a leftover element or block fails the whole line.
        var fullLineMatch = t == template.Elements.Count && d == document.Blocks.Count;
        return fullLineMatch ? LineCompareResult.Full : LineCompareResult.None;
    }

    private TextCompareResult CompareText(Element template, Printing.Documents.TextBlock document)
    {
        var isFill = template.Type == ElementType.Fill;
        return isFill ? CompareFill((Fill)template, document) : CompareText((Text)template, document);
    }

    private static TextCompareResult CompareFill(Fill template, Printing.Documents.TextBlock document)
    {
        var prefixMatch = document.Text.StartsWith(template.Text);
        if (prefixMatch)
        {
            // Full when the block both starts and ends with the fill text, e.g. "===" for "=",
            // while "==Total" gives PartialDocument.
            var fullMatch = document.Text.LastIndexOf(template.Text) + template.Text.Length == document.Text.Length;
            return fullMatch ? TextCompareResult.Full : TextCompareResult.PartialDocument;
        }
        return TextCompareResult.None;
    }

    private TextCompareResult CompareText(Text template, Printing.Documents.TextBlock document)
    {
        // Ignored elements match any text without parsing.
        if (template.Ignore)
        {
            return TextCompareResult.Full;
        }

        var parsed = _textParser.Parse(template, document);
        return parsed != null ? TextCompareResult.Full : TextCompareResult.None;
    }

    private static bool IsOptional(Element element)
    {
        // Only Text elements carry an optional flag, so a Fill never counts as optional.
        var optional = element is Text { Optional: true };
        return optional;
    }

    private enum TextCompareResult
    {
        None = 0,
        Full = 1,
        PartialDocument = 2,
        PartialTemplate = 3
    }
}
