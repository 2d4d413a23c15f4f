/*
 * Creates a replaceable processor for a given replaceable context.
 */
namespace Dorroza.Ingestion.Printer.Generation.Replaceables;

public interface IReplaceableProcessorFactory
{
    IReplaceableProcessor CreateProcessor(ReplaceableContext context);
}
