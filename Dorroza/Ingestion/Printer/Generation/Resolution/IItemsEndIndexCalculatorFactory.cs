/*
 * Creates an end-index calculator bound to a document, a body template, an index into each, and
 * one item.
 */
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation.Resolution;

public interface IItemsEndIndexCalculatorFactory
{
    IItemsEndIndexCalculator CreateCalculator(
        Document document,
        int documentIndex,
        Body template,
        int templateIndex,
        Item item);
}
