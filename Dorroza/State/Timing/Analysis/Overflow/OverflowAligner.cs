/*
 * Reschedules calculations when any of their stations is over its limits. Align asks the overflow
 * identifier to split the calculations, and returns default, which is null, when nothing
 * overflowed. It then tries to stagger the overflowed calculations by release. If that gives
 * nothing, it moves eligible non-overflowed calculations to a shared finish. If both give nothing,
 * it builds a result from the overall release, start and finish. Subclasses build recalculations
 * and results and map each calculation to its order item; an item with ExcludeFromTimingSync or
 * IsReleased set is never changed.
 */
namespace Dorroza.State.Timing.Analysis.Overflow;

using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Stations;
using Microsoft.Extensions.Logging;

internal abstract class OverflowAligner<TResult, TCalculation, TRecalculation> : IOverflowAligner<TResult, TCalculation>
    where TResult : class
    where TCalculation : ITimeCalculationWithStations
{
    private readonly ILogger _logger;
    private readonly IOverflowIdentifier<TCalculation> _overflowIdentifier;

    protected OverflowAligner(IOverflowIdentifier<TCalculation> overflowIdentifier, ILogger logger)
    {
        _logger = logger;
        _overflowIdentifier = overflowIdentifier;
    }

    public TResult Align(
        IEnumerable<TCalculation> calculations, 
        ITimeCalculation overall,
        bool alignFirst,
        IStationTimingProvider stationProvider)
    {
        _logger.LogTrace("Attempting overflow alignment.");

        OverflowSummary<TCalculation> overflow = _overflowIdentifier.Identify(calculations, stationProvider);

        if (overflow.Overflowed.Count == 0) 
        {
            _logger.LogTrace("No overflow identified.");
            return default;
        }

        TResult result = ResolveOverflowGaps(overflow.Overflowed);

        // The NonOverflowed count must be checked first, because CalculateNonOverflowFinish takes
        // Max over that set, which throws when the set is empty.
        if (result is null && overflow.NonOverflowed.Count > 0)
        {
            List<TRecalculation> toRecalculate = IdentifyRecalculations(overflow, alignFirst);

            if (toRecalculate.Count > 0) 
            {
                _logger.LogTrace("{Count} items identified to recalculate due to non-overflow alignment.", toRecalculate.Count);
                result = CreateResult(toRecalculate);
            }
        }

        if (result is null)
        {
            result = CreateResult(overall.Release, overall.Start, overall.Finish);
            _logger.LogTrace("Overflowed items cannot be aligned.  Sticking with existing timing of Release={Release}, Start={Start}, Finish={Finish}.", 
                overall.Release, overall.Start, overall.Finish);
        }

        return result;
    }

    /// <summary>
    /// The target finish is the later of the latest non-overflowed finish and one overflowed
    /// finish: the earliest one when alignFirst is set, otherwise the latest. Example: overflowed
    /// finishes 12:05 and 12:20 with a non-overflowed latest of 12:10 give max(12:05, 12:10) =
    /// 12:10 with alignFirst, and max(12:20, 12:10) = 12:20 without it.
    /// </summary>
    private static DateTimeOffset CalculateNonOverflowFinish(OverflowSummary<TCalculation> overflow, bool alignFirst)
    {
        DateTimeOffset overflowedFinish =
            alignFirst
                ? overflow.Overflowed.Min(i => i.Finish)
                : overflow.Overflowed.Max(i => i.Finish);

        DateTimeOffset nonOverflowedFinish = overflow.NonOverflowed.Max(i => i.Finish);

        return overflowedFinish > nonOverflowedFinish ? overflowedFinish : nonOverflowedFinish;
    }

    protected abstract TRecalculation CreateRecalculation(TCalculation calculation, DateTimeOffset release, DateTimeOffset finish);

    protected abstract TResult CreateResult(List<TRecalculation> toRecalculate);

    protected abstract TResult CreateResult(DateTimeOffset release, DateTimeOffset start, DateTimeOffset finish);

    /// <summary>
    /// Only the finish moves: each eligible non-overflowed calculation keeps its own release and
    /// gets the shared target finish. Calculations that already finish at the target, are excluded
    /// from sync, or are already released are skipped.
    /// </summary>
    private List<TRecalculation> IdentifyRecalculations(OverflowSummary<TCalculation> overflow, bool alignFirst)
    {
        DateTimeOffset finish = CalculateNonOverflowFinish(overflow, alignFirst);

        List<TRecalculation> toRecalculate = [];

        foreach (TCalculation calculation in overflow.NonOverflowed)
        {
            IOrderItem component = GetOrderItem(calculation);

            if (!component.ExcludeFromTimingSync && !component.IsReleased && calculation.Finish != finish)
                toRecalculate.Add(CreateRecalculation(calculation, calculation.Release, finish));
        }

        return toRecalculate;
    }

    protected abstract IOrderItem GetOrderItem(TCalculation calculation);

    /// <summary>
    /// Walks the overflowed calculations from latest finish to earliest, breaking ties by smaller
    /// Total first, and tracks the release of the last calculation kept in place. Any calculation
    /// finishing before that release gets that release and a finish of release plus Total seconds.
    /// Example: A finishes 12:10 with release 12:00, and B finishes 11:55 with Total 120; A is
    /// kept, and B becomes release 12:00, finish 12:02. Returns null when nothing moved.
    /// </summary>
    private TResult ResolveOverflowGaps(IEnumerable<TCalculation> calculations)
    {
        List<TRecalculation> recalculations = [];
        // Starts as null, and the lifted comparison below is false against null, so the first
        // calculation is always kept and sets this value.
        DateTimeOffset? previousRelease = default;

        foreach (TCalculation calculation in calculations.OrderByDescending(i => i.Finish).ThenBy(i => i.Total))
        {
            DateTimeOffset calculationFinish = calculation.Finish;

            if (calculationFinish < previousRelease)
            {
                IOrderItem component = GetOrderItem(calculation);

                if (!component.ExcludeFromTimingSync && !component.IsReleased)
                {
                    calculationFinish = previousRelease!.Value;
                    DateTimeOffset newFinish = calculationFinish.AddSeconds(calculation.Total);

                    TRecalculation recalculation = CreateRecalculation(calculation, previousRelease.Value, newFinish);
                    recalculations.Add(recalculation);
                }
            }
            else
            {
                // Only kept calculations update the tracked release; moved or exempt calculations
                // leave it unchanged, so several calculations can be moved onto the same release.
                previousRelease = calculation.Release;
            }
        }

        if (recalculations.Count == 0)
            return null;
        
        _logger.LogTrace("{Count} items identified to recalculate due to overflow gaps.", recalculations.Count);
        return CreateResult(recalculations);
    }
}
