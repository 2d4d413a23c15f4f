/*
 * Builds item calculators. Each one gets a new component calculation analyzer bound to the given
 * context and logger and sharing the overflow aligner, while the component calculator factory is
 * shared across all items.
 */
using Dorroza.State.Timing.Analysis;
using Dorroza.State.Timing.Analysis.Overflow;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Calculators;

internal class ItemCalculatorFactory : IItemCalculatorFactory
{
    private readonly IComponentCalculatorFactory _componentCalculatorFactory;
    private readonly IComponentOverflowAligner _overflowAligner;

    public ItemCalculatorFactory(
        IComponentCalculatorFactory componentCalculatorFactory,
        IComponentOverflowAligner overflowAligner)
    {
        _componentCalculatorFactory = componentCalculatorFactory;
        _overflowAligner = overflowAligner;
    }

    public IItemCalculator CreateCalculator(IOrderItem item, ICalculationContext context, ILogger logger)
    {
        var analyzer = new ComponentCalculationAnalyzer(_overflowAligner, context, logger);
        return new ItemCalculator(item, _componentCalculatorFactory, analyzer, context, logger);
    }
}
