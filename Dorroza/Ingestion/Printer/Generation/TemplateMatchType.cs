/*
 * Distinguishes order, item and modifier kinds of template match.
 */
namespace Dorroza.Ingestion.Printer.Generation;

public enum TemplateMatchType
{
    Order,
    Item,
    Modifier
}
