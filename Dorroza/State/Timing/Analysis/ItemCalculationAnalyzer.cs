/*
 * Runs the same analysis as the component analyzer, one level up, over an order's item
 * calculations. It combines them into an overall span, lets the item overflow aligner propose a
 * result, and otherwise asks items that finish early to be recalculated to the overall finish. A
 * result seen in an earlier round, or nine earlier results, yields the final overall times
 * instead.
 */
using Dorroza.Logging;
using Dorroza.State.Timing.Analysis.Overflow;
using Dorroza.State.Timing.Calculations;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Analysis;

internal class ItemAnalyzerResult : AnalyzerResult<ItemRecalculation>
{
    internal ItemAnalyzerResult(List<ItemRecalculation> toRecalculate) : base(toRecalculate) { }

    internal ItemAnalyzerResult(DateTimeOffset release, DateTimeOffset start, DateTimeOffset finish) : base(release, start, finish) { }
}

internal class ItemCalculationAnalyzer
    : CalculationAnalyzer<IItemCalculation, ItemRecalculation>, IItemCalculationAnalyzer
{
    private readonly ILogger _logger;
    private readonly IItemOverflowAligner _overflowAligner;

    public ItemCalculationAnalyzer(
        IItemOverflowAligner overflowAligner,
        ICalculationContext context,
        ILogger logger) : base(context)
    {
        _logger = logger;
        _overflowAligner = overflowAligner;
    }

    public ItemAnalyzerResult Analyze(
        DateTimeOffset earliestRelease,
        DateTimeOffset? requestedTime,
        IEnumerable<IItemCalculation> itemCalculations,
        List<ItemAnalyzerResult> priorResults)
    {
        ITimeCalculation overall = CalculateOverall(itemCalculations);
        ItemAnalyzerResult result =
            _overflowAligner.Align(itemCalculations, overall, !requestedTime.HasValue, Context.StationProvider);
        if (result == null)
        {
            List<ItemRecalculation> toRecalculate = AlignFinish(itemCalculations, overall);
            if (toRecalculate.Count > 0)
            {
                // With nine prior results the loop is stopped: an error is reported and, since
                // result stays null, the overall times are returned.
                if (priorResults.Count == 9)
                {
                    _logger.LogAndReportError($"Timing analysis recalculation max reached.");
                }
                else
                {
                    _logger.LogTrace("{Count} items identified to recalculate due to finish alignment.",
                        toRecalculate.Count);
                    result = new ItemAnalyzerResult(toRecalculate);
                }
            }
        }
        // Dropping a result that Same matches to an earlier one keeps the caller from cycling
        // between identical recalculation requests.
        if (result != null && priorResults.Any(r => Same(result, r)))
        {
            _logger.LogTrace("Abandoning item calculation analysis result due to same as prior.");
            result = null;
        }
        // Reached when nothing needs recalculating, the cap was hit or the result repeated; in
        // each case the overall span becomes the final answer.
        if (result == null)
        {
            result = new ItemAnalyzerResult(overall.Release, overall.Start, overall.Finish);
            _logger.LogTrace(
                "Item calculation analysis result: Release={Release}, Start={Start}, Finish={Finish}",
                overall.Release, overall.Start, overall.Finish);
        }
        return result;
    }
    
    /// <summary>
    /// Skips items excluded from timing sync, items already released and items whose finish equals
    /// the overall finish. Every other item gets the overall Release and Finish as its
    /// recalculation target, so an item finishing at 10:05 under an overall 10:07 is asked to move
    /// to 10:07.
    /// </summary>
    private static List<ItemRecalculation> AlignFinish(IEnumerable<IItemCalculation> calculations, ITimeCalculation overall)
    {
        List<ItemRecalculation> recalculations = new List<ItemRecalculation>();
        foreach (IItemCalculation calculation in calculations)
        {
            IOrderItem item = calculation.Item;
            if (item.ExcludeFromTimingSync)
            {
                continue;
            }
            if (item.IsReleased)
            {
                continue;
            }
            if (calculation.Finish == overall.Finish)
            {
                continue;
            }
            recalculations.Add(new ItemRecalculation(calculation, overall.Release, overall.Finish));
        }
        return recalculations;
    }
}

internal class ItemRecalculation : Recalculation<IItemCalculation>
{
    public ItemRecalculation(IItemCalculation calculation, DateTimeOffset release, DateTimeOffset finish) : base(calculation, release, finish) { }
}
