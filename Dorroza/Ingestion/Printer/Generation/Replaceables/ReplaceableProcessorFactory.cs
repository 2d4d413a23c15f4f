/*
 * Wraps the context the caller supplies in a new processor, so values flow into that context's
 * order.
 */
namespace Dorroza.Ingestion.Printer.Generation.Replaceables;

internal class ReplaceableProcessorFactory : IReplaceableProcessorFactory
{
    public IReplaceableProcessor CreateProcessor(ReplaceableContext context)
    {
        return new ReplaceableProcessor(context);
    }
}
