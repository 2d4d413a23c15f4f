/*
 * Creates an item processor for one template item that works through a given element processor.
 */
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation.Resolution;

public interface IItemProcessorFactory
{
    IItemProcessor CreateProcessor(Item item, IElementProcessor elementProcessor);
}
