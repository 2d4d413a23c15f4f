/*
 * Shared base for the item and component analyzers. It combines a set of time calculations into
 * one overall span, and it compares analyzer results so a derived analyzer can spot a result it
 * has already produced. The context supplies the current time used when there is nothing to
 * combine.
 */
using Dorroza.State.Timing.Calculations;

namespace Dorroza.State.Timing.Analysis;

internal abstract class CalculationAnalyzer<TCalculation, TRecalculation>
    where TCalculation : ITimeCalculation
    where TRecalculation : Recalculation<TCalculation>
{
    protected CalculationAnalyzer(ICalculationContext context)
    {
        Context = context;
    }

    internal ICalculationContext Context { get; }

    /// <summary>
    /// Takes the earliest Release, the earliest Start and the latest Finish across all
    /// calculations; e.g. releases 10:00 and 10:02 with finishes 10:05 and 10:07 give 10:00 to
    /// 10:07. An empty sequence leaves release at MaxValue, so all three fall back to the context's
    /// truncated current time.
    /// </summary>
    protected ITimeCalculation CalculateOverall(IEnumerable<TCalculation> calculations)
    {
        DateTimeOffset release = DateTimeOffset.MaxValue;
        DateTimeOffset start = DateTimeOffset.MaxValue;
        DateTimeOffset finish = DateTimeOffset.MinValue;
        foreach (TCalculation calculation in calculations)
        {
            if (calculation.Release < release)
            {
                release = calculation.Release;
            }
            if (calculation.Start < start)
            {
                start = calculation.Start;
            }
            if (calculation.Finish > finish)
            {
                finish = calculation.Finish;
            }
        }
        if (release == DateTimeOffset.MaxValue)
        {
            release = Context.CurrentTimeTruncated;
            start = release;
            finish = start;
        }
        return new TimeCalculation(release, start, finish);
    }

    /// <summary>
    /// Two results match when both are final and share a Release, or when both are recalculation
    /// lists of equal length whose entries have equal Release pairwise in order. Start, Finish and
    /// which calculations are listed are not compared.
    /// </summary>
    protected static bool Same(AnalyzerResult<TRecalculation> result, AnalyzerResult<TRecalculation> priorResult)
    {
        if (result.Recalculate != priorResult.Recalculate)
        {
            return false;
        }
        if (result.Recalculate)
        {
            if (result.ToRecalculate.Count != priorResult.ToRecalculate.Count)
            {
                return false;
            }
            for (int i = 0; i < result.ToRecalculate.Count; i++)
            {
                TRecalculation recalculation1 = result.ToRecalculate[i];
                TRecalculation recalculation2 = priorResult.ToRecalculate[i];
                if (recalculation1.Release != recalculation2.Release)
                {
                    return false;
                }
            }
            return true;
        }
        return result.Release == priorResult.Release;
    }
}
