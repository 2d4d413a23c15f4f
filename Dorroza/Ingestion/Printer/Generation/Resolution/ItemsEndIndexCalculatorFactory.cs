/*
 * Builds an ItemsEndIndexCalculator for one Items position, combining the per-call document,
 * indices, body template and item with the single IDocumentHelper injected into this factory.
 */
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation.Resolution
{
  internal class ItemsEndIndexCalculatorFactory : IItemsEndIndexCalculatorFactory
  {
    private readonly IDocumentHelper _documentHelper;

    public ItemsEndIndexCalculatorFactory(IDocumentHelper documentHelper)
    {
      _documentHelper = documentHelper;
    }

    public IItemsEndIndexCalculator CreateCalculator(Document document, int documentIndex, Body template, int templateIndex, Item item)
    {
      return new ItemsEndIndexCalculator(document, documentIndex, template, templateIndex, item, _documentHelper);
    }
  }
}
