/*
 * Creates a separate ItemProcessor for each item, because that processor keeps per-item matches
 * and a modifiers index; it passes along the modifier leveler factory injected here.
 */
using Dorroza.Ingestion.Printer.Generation.Modifiers;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation.Resolution
{
  internal class ItemProcessorFactory : IItemProcessorFactory
  {
    private readonly IModifierLevelerFactory _modifierLevelerFactory;

    public ItemProcessorFactory(IModifierLevelerFactory modifierLevelerFactory)
    {
      _modifierLevelerFactory = modifierLevelerFactory;
    }

    public IItemProcessor CreateProcessor(Item item, IElementProcessor elementProcessor)
    {
      return new ItemProcessor(item, elementProcessor, _modifierLevelerFactory);
    }
  }
}
