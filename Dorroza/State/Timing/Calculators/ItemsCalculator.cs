/*
 * Schedules a set of order items. It builds one item calculator per item that is neither ignored
 * nor finished, then runs them all from a shared earliest release and an optional requested
 * finish. The analyzer judges the results. When it asks for a recalculation, only the named
 * calculations are released and their calculators rerun with aligned times, until the analyzer
 * accepts. Release and Restore forward each item calculation to the calculator stored on it.
 */
using Dorroza.State.Timing.Analysis;
using Dorroza.State.Timing.Calculations;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Calculators;

internal class ItemsCalculator : IItemsCalculator
{
    private readonly List<IItemCalculator> _calculators = [];
    private readonly IItemCalculationAnalyzer _analyzer;
    private readonly ICalculationContext _context;
    private readonly IItemCalculatorFactory _calculatorFactory;
    private readonly ILogger _logger;

    public IEnumerable<IItemCalculator> ItemCalculators => _calculators;

    internal ItemsCalculator(
        IReadOnlyList<IOrderItem> items,
        IItemCalculatorFactory itemCalculatorFactory,
        IItemCalculationAnalyzer analyzer,
        ICalculationContext context,
        ILogger logger)
    {
        _analyzer = analyzer;
        _context = context;
        _calculatorFactory = itemCalculatorFactory;
        _logger = logger;
        CreateCalculators(items);
    }

    public IItemsCalculation? Calculate(DateTimeOffset earliestRelease, DateTimeOffset? requestedTime)
    {
        // With no schedulable items there is nothing to calculate; OrderCalculator then builds an
        // empty calculation instead.
        if (_calculators.Count == 0)
        {
            return null;
        }

        IItemsCalculation? itemsCalculation = null;

        // A copy is used because it is cleared on each recalculation, while _calculators must keep
        // every item.
        var calculatorList = new List<IItemCalculator>(_calculators);
        var releaseTime = earliestRelease;
        var requestedFinishTime = requestedTime;
        // Results build up across passes; only rescheduled calculations are removed, so accepted
        // ones stay for the final result.
        var calculations = new HashSet<IItemCalculation>();
        var otherResults = new List<ItemAnalyzerResult>();
        // Filled in the same loop as calculatorList, so the n-th calculator dequeues the n-th
        // aligned item. On the first pass the queue is empty and every calculator uses the shared
        // times.
        var alignedItems = new Queue<ItemRecalculation>();

        _logger.LogTrace("Calculating items.");

        do
        {
            foreach (var calculator in calculatorList)
            {
                var thisReleaseTime = releaseTime;
                var thisRequestedFinishTime = requestedFinishTime;
                if (alignedItems.TryDequeue(out var alignedItem))
                {
                    thisReleaseTime = alignedItem.Release;
                    thisRequestedFinishTime = alignedItem.Finish;
                }

                var calculation = calculator.Calculate(thisReleaseTime, thisRequestedFinishTime);

                if (calculation != null)
                {
                    calculations.Add(calculation);
                }
            }

            // The analyzer always gets the original release and requested time, plus every earlier
            // result of this call.
            var analyzerResult = _analyzer.Analyze(releaseTime, requestedFinishTime, calculations, otherResults);

            if (analyzerResult.Recalculate)
            {
                _logger.LogTrace("Recalculating items.");

                calculatorList.Clear();

                foreach (var alignedItem in analyzerResult.ToRecalculate)
                {
                    var alignedCalculation = alignedItem.Calculation;
                    var alignedCalculator = alignedCalculation.Calculator;

                    calculatorList.Add(alignedCalculator);

                    alignedItems.Enqueue(alignedItem);
                    // Frees the old calculation's reservations before its calculator runs again on
                    // the next pass.
                    alignedCalculator.Release(alignedCalculation);
                    calculations.Remove(alignedCalculation);
                }

                otherResults.Add(analyzerResult);
            }
            else
            {
                // Accepted: the final window comes from the analyzer, not from the individual
                // calculations.
                itemsCalculation = new ItemsCalculation(analyzerResult.Release, analyzerResult.Start, analyzerResult.Finish, calculations);
            }
        }
        while (itemsCalculation == null);

        return itemsCalculation;
    }

    public void Release(IItemsCalculation calculation)
    {
        _logger.LogTrace("Releasing items.");

        foreach (var itemCalculation in calculation.ItemCalculations)
        {
            var calculator = itemCalculation.Calculator;

            calculator.Release(itemCalculation);
        }
    }

    public void Restore(IItemsCalculation calculation)
    {
        _logger.LogTrace("Restoring items.");

        foreach (var itemCalculation in calculation.ItemCalculations)
        {
            var calculator = itemCalculation.Calculator;

            calculator.Restore(itemCalculation);
        }
    }

    private void CreateCalculators(IReadOnlyList<IOrderItem> items)
    {
        // Ignored and finished items get no calculator, so they never appear in any calculation.
        foreach (var item in items.Where(i => !i.Ignored && !i.IsFinished))
        {
            var calculator = _calculatorFactory.CreateCalculator(item, _context, _logger);

            _calculators.Add(calculator);
        }
    }
}
