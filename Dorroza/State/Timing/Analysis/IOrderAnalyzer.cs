/*
 * An order analyzer that takes one items calculation, an earliest release, an optional requested
 * time and prior results, and returns an OrderAnalyzerResult.
 */
namespace Dorroza.State.Timing.Analysis;

using Dorroza.State.Timing.Calculations;

interface IOrderAnalyzer
{
    OrderAnalyzerResult Analyze(DateTimeOffset earliestRelease, DateTimeOffset? requestedTime, IItemsCalculation itemsCalculation, List<OrderAnalyzerResult> priorResults);
}
