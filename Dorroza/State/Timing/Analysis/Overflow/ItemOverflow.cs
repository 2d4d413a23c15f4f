/*
 * Binds the generic overflow aligner and overflow identifier to item calculations, mirroring the
 * component versions. The overrides build item recalculations and item analyzer results, map a
 * calculation to its item, and take the quantity from that item.
 */
using Dorroza.State.Timing.Analysis;
using Dorroza.State.Timing.Analysis.Overflow;
using Dorroza.State.Timing.Calculations;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Analysis.Overflow;

internal class ItemOverflowAligner : OverflowAligner<ItemAnalyzerResult, IItemCalculation, ItemRecalculation>, IItemOverflowAligner
{
    public ItemOverflowAligner(
        IItemOverflowIdentifier overflowIdentifier,
        ILogger<ItemOverflowAligner> logger) : base(overflowIdentifier, logger)
    { }

    protected override ItemRecalculation CreateRecalculation(
        IItemCalculation calculation, DateTimeOffset release, DateTimeOffset finish) =>
            new ItemRecalculation(calculation, release, finish);

    protected override ItemAnalyzerResult CreateResult(
        List<ItemRecalculation> toRecalculate) =>
            new ItemAnalyzerResult(toRecalculate);

    protected override ItemAnalyzerResult CreateResult(
        DateTimeOffset release,
        DateTimeOffset start,
        DateTimeOffset finish) =>
            new ItemAnalyzerResult(release, start, finish);

    /// <summary>
    /// The item itself, rather than one of its components, is the order item the base aligner works
    /// with.
    /// </summary>
    protected override IOrderItem GetOrderItem(IItemCalculation calculation) =>
        calculation.Item;
}

internal class ItemOverflowIdentifier
    : OverflowIdentifier<IItemCalculation>, IItemOverflowIdentifier
{
    protected override int GetQuantity(IItemCalculation calculation) => 
        calculation.Item.Quantity;
}
