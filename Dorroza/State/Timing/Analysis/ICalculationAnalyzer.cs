/*
 * A generic analyzer that takes an earliest release, an optional requested time, calculations and
 * prior results, and returns one result.
 */
namespace Dorroza.State.Timing.Analysis;

interface ICalculationAnalyzer<TResult, TCalculation>
{
    TResult Analyze(DateTimeOffset earliestRelease, DateTimeOffset? requestedTime,
        IEnumerable<TCalculation> calculations, List<TResult> priorResults);
}
