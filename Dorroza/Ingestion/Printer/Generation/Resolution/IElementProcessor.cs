/*
 * Contract for matching document feeds and lines against template elements, and for reporting
 * whether the document still has item lines.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Ingestion.Printer.Generation.Modifiers;

namespace Dorroza.Ingestion.Printer.Generation.Resolution;

public interface IElementProcessor
{
    bool DocumentHasMoreItemLines { get; }

    bool ProcessFeed(bool exceptionOnFailure = true);

    /// <summary>
    /// itemIndex and modifierLeveler default to null, and exceptionOnFailure defaults to true here
    /// as in ProcessFeed.
    /// </summary>
    TemplateMatch ProcessLine(
        Line line,
        TemplateMatchType type,
        int? itemIndex = default,
        IModifierLeveler? modifierLeveler = default,
        bool exceptionOnFailure = true);
}
