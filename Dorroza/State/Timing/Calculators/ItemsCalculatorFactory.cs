/*
 * Creates an ItemsCalculator for a list of items. Each one gets its own new
 * ItemCalculationAnalyzer, built from the shared overflow aligner and the caller's context and
 * logger. The item calculator factory is passed on to the new calculator.
 */
using Dorroza.State.Timing.Analysis;
using Dorroza.State.Timing.Analysis.Overflow;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Calculators;

internal class ItemsCalculatorFactory : IItemsCalculatorFactory
{
    private readonly IItemCalculatorFactory _itemCalculatorFactory;
    private readonly IItemOverflowAligner _overflowAligner;

    public ItemsCalculatorFactory(IItemCalculatorFactory itemCalculatorFactory, IItemOverflowAligner overflowAligner)
    {
        _itemCalculatorFactory = itemCalculatorFactory;
        _overflowAligner = overflowAligner;
    }

    public IItemsCalculator CreateCalculator(IReadOnlyList<IOrderItem> items, ICalculationContext context, ILogger logger)
    {
        var analyzer = new ItemCalculationAnalyzer(_overflowAligner, context, logger);

        return new ItemsCalculator(items, _itemCalculatorFactory, analyzer, context, logger);
    }
}
