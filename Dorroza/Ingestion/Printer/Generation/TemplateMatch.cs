using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation;

/// <summary>
/// The document lines that matched one template line, with the level they matched at: the item
/// index for item and modifier lines, the nesting level for modifier lines.
/// </summary>
public class TemplateMatch(List<Printing.Documents.Line> lines, Line element, TemplateMatchType type, int? itemIndex = null, int? modifierLevel = null)
{
    public List<Printing.Documents.Line> Lines { get; } = lines;

    public Line Element { get; } = element;

    public TemplateMatchType Type { get; } = type;

    public int? ItemIndex { get; } = itemIndex;

    public int? ModifierLevel { get; } = modifierLevel;

    /// <summary>
    /// Set when the item this match starts is to be left out of the order.
    /// </summary>
    public bool IgnoreItem { get; set; }
}
