/*
 * Decides, for a set of component calculations, whether some must be recalculated so their timing
 * lines up, or whether the combined span can be returned as final. The overflow aligner is
 * consulted first. Only when it returns null are unreleased, synchronised components whose finish
 * differs from the overall finish queued for recalculation. Each call receives the results of
 * earlier rounds, so a repeated result, or nine earlier results, ends the loop with the overall
 * times.
 */
using Dorroza.Logging;
using Dorroza.State.Timing.Analysis.Overflow;
using Dorroza.State.Timing.Calculations;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Analysis;

internal class ComponentAnalyzerResult : AnalyzerResult<ComponentRecalculation>
{
    internal ComponentAnalyzerResult(List<ComponentRecalculation> toRecalculate) : base(toRecalculate) { }

    internal ComponentAnalyzerResult(DateTimeOffset release, DateTimeOffset start, DateTimeOffset finish) : base(release, start, finish) { }
}

internal class ComponentCalculationAnalyzer
    : CalculationAnalyzer<IComponentCalculation, ComponentRecalculation>, IComponentCalculationAnalyzer
{
    private readonly ILogger _logger;
    private readonly IComponentOverflowAligner _overflowAligner;

    public ComponentCalculationAnalyzer(
        IComponentOverflowAligner overflowAligner,
        ICalculationContext context,
        ILogger logger) : base(context)
    {
        _logger = logger;
        _overflowAligner = overflowAligner;
    }

    public ComponentAnalyzerResult Analyze(
        DateTimeOffset earliestRelease,
        DateTimeOffset? requestedTime,
        IEnumerable<IComponentCalculation> componentCalculations,
        List<ComponentAnalyzerResult> priorResults)
    {
        ITimeCalculation overall = CalculateOverall(componentCalculations);
        ComponentAnalyzerResult result = _overflowAligner.Align(
            componentCalculations, overall, !requestedTime.HasValue, Context.StationProvider);
        if (result == null)
        {
            List<ComponentRecalculation> toRecalculate = AlignFinish(componentCalculations, overall);
            if (toRecalculate.Count > 0)
            {
                // Nine prior results is the cap: the error is logged, result stays null, and the
                // overall times are returned instead of a further recalculation.
                if (priorResults.Count == 9)
                {
                    _logger.LogAndReportError($"Timing analysis recalculation max reached.");
                }
                else
                {
                    _logger.LogTrace("Recalculating {Count} components for finish alignment.", toRecalculate.Count);
                    result = new ComponentAnalyzerResult(toRecalculate);
                }
            }
        }
        // A result equal to any earlier round, as judged by Same, would only repeat that round, so
        // it is dropped in favour of the final times; this check also covers a result from the
        // overflow aligner.
        if (result != null && priorResults.Any(r => Same(result, r)))
        {
            _logger.LogTrace("No changes detected in component recalculation, skipping further analysis.");
            result = null;
        }
        if (result == null)
        {
            result = new ComponentAnalyzerResult(overall.Release, overall.Start, overall.Finish);
            _logger.LogTrace(
                "Component calculation analysis result: Release={Release}, Start={Start}, Finish={Finish}",
                overall.Release, overall.Start, overall.Finish);
        }
        return result;
    }
    
    /// <summary>
    /// Lists each component that is neither excluded from timing sync nor already released and
    /// whose finish is not the overall finish, and asks for it to be recalculated to the overall
    /// Release and Finish; e.g. finishes 10:05 and 10:07 with an overall finish of 10:07 queue only
    /// the first.
    /// </summary>
    private static List<ComponentRecalculation> AlignFinish(IEnumerable<IComponentCalculation> calculations, ITimeCalculation overall)
    {
        List<ComponentRecalculation> recalculations = new List<ComponentRecalculation>();
        foreach (IComponentCalculation calculation in calculations)
        {
            IOrderItem component = calculation.Component;
            if (component.ExcludeFromTimingSync)
            {
                continue;
            }
            if (component.IsReleased)
            {
                continue;
            }
            if (calculation.Finish == overall.Finish)
            {
                continue;
            }
            recalculations.Add(new ComponentRecalculation(calculation, overall.Release, overall.Finish));
        }
        return recalculations;
    }
}

internal class ComponentRecalculation : Recalculation<IComponentCalculation>
{
    public ComponentRecalculation(IComponentCalculation calculation, DateTimeOffset release, DateTimeOffset finish) : base(calculation, release, finish) { }
}
