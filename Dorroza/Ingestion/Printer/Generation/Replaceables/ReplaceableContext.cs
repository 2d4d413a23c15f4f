/*
 * Collects the order being assembled, plus the current item and modifier that replaceable values
 * are written into.
 */
using Dorroza.Api.Order;

namespace Dorroza.Ingestion.Printer.Generation.Replaceables;

public class ReplaceableContext
{
    internal NewOrderInternal Order { get; } = new() { SourceChannelName = "", Items = [], Name = "" };
    internal NewOrderItem? Item { get; set; } = null;
    internal NewOrderItemModifier? Modifier { get; set; } = null;
}
