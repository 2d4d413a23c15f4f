/*
 * Binds the generic overflow aligner and overflow identifier to component calculations. The
 * aligner overrides say how to wrap a component calculation in a recalculation, how to build a
 * recalculation-list result or a final-times result, and that a calculation's order item is its
 * component. The identifier reads the quantity from that component.
 */
using Dorroza.State.Timing.Analysis;
using Dorroza.State.Timing.Analysis.Overflow;
using Dorroza.State.Timing.Calculations;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Analysis.Overflow;

internal class ComponentOverflowAligner : OverflowAligner<ComponentAnalyzerResult, IComponentCalculation, ComponentRecalculation>, IComponentOverflowAligner
{
    public ComponentOverflowAligner(
        IComponentOverflowIdentifier overflowIdentifier,
        ILogger<ItemOverflowAligner> logger) : base(overflowIdentifier, logger)
    { }

    protected override ComponentRecalculation CreateRecalculation(
        IComponentCalculation calculation, DateTimeOffset release, DateTimeOffset finish) =>
            new ComponentRecalculation(calculation, release, finish);

    protected override ComponentAnalyzerResult CreateResult(
        List<ComponentRecalculation> toRecalculate) =>
            new ComponentAnalyzerResult(toRecalculate);

    protected override ComponentAnalyzerResult CreateResult(
        DateTimeOffset release,
        DateTimeOffset start,
        DateTimeOffset finish) =>
            new ComponentAnalyzerResult(release, start, finish);

    protected override IOrderItem GetOrderItem(IComponentCalculation calculation) =>
        calculation.Component;
}

internal class ComponentOverflowIdentifier
    : OverflowIdentifier<IComponentCalculation>, IComponentOverflowIdentifier
{
    /// <summary>
    /// Quantity comes from the component, not from the item that owns it.
    /// </summary>
    protected override int GetQuantity(IComponentCalculation calculation) => 
        calculation.Component.Quantity;
}
