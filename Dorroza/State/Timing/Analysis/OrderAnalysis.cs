/*
 * Decides whether an order's items should be recalculated so the order finishes near a requested
 * time, and when to stop. The requested time and earliest release from the first round are kept in
 * the first prior result and read back in later rounds. A later round shifts the release to the
 * requested time minus the total duration. When no new release is worth trying, the calculation
 * whose finish lies nearest the requested time wins.
 */
using Dorroza.State.Timing.Calculations;

namespace Dorroza.State.Timing.Analysis;

internal class OrderAnalyzer : IOrderAnalyzer
{
    public OrderAnalyzerResult Analyze(
        DateTimeOffset earliestRelease,
        DateTimeOffset? requestedTime,
        IItemsCalculation itemsCalculation,
        List<OrderAnalyzerResult> priorResults)
    {
        OrderAnalyzerResult prior = priorResults.FirstOrDefault();
        DateTimeOffset? usedRequestedTime = requestedTime ?? prior?.UsedRequestedTime;
        if (!usedRequestedTime.HasValue)
        {
            return new OrderAnalyzerResult(false);
        }
        // On the first round, a finish already at or before the requested time needs no change.
        if (itemsCalculation.Finish <= usedRequestedTime && priorResults.Count == 0)
        {
            return new OrderAnalyzerResult(false);
        }
        // A supplied requested time starts a round at the current earliest release and records
        // both values for the rounds that follow.
        if (requestedTime.HasValue)
        {
            return new OrderAnalyzerResult(true, false, itemsCalculation, earliestRelease, null, earliestRelease, requestedTime);
        }
        DateTimeOffset usedEarliestRelease = prior?.UsedEarliestRelease ?? earliestRelease;
        // Back-schedules from the requested time; e.g. a requested time of 12:00 and a Total of
        // 900 seconds give 11:45. This release is tried only if it is later than the release used
        // before, differs from the current one, and has not been tried already.
        DateTimeOffset newEarliestRelease = usedRequestedTime.Value.AddSeconds(-itemsCalculation.Total);
        if (newEarliestRelease > usedEarliestRelease && newEarliestRelease != earliestRelease && !priorResults.Any(r => r.NewEarliestRelease == newEarliestRelease))
        {
            return new OrderAnalyzerResult(true, false, itemsCalculation, newEarliestRelease, null, earliestRelease, requestedTime);
        }
        IItemsCalculation calculation = SelectBest(priorResults.Select(i => i.Calculation).Union(new[] { itemsCalculation }), usedRequestedTime.Value);
        if (calculation == itemsCalculation)
        {
            return new OrderAnalyzerResult(false);
        }
        return new OrderAnalyzerResult(false, true, calculation);
    }

    /// <summary>
    /// Keeps the calculation whose finish is the fewest whole seconds from the requested time,
    /// truncating, so 90.7 seconds counts as 90. On a tie the first one seen stays, and an empty
    /// sequence returns null.
    /// </summary>
    private static IItemsCalculation SelectBest(IEnumerable<IItemsCalculation> calculations, DateTimeOffset requestedTime)
    {
        IItemsCalculation best = null;
        int? wholeSecondsFromRequest = null;
        foreach (IItemsCalculation calculation in calculations)
        {
            int localWholeSecondsFromRequest = (int)Math.Abs((calculation.Finish - requestedTime).TotalSeconds);
            if (wholeSecondsFromRequest != null && localWholeSecondsFromRequest >= wholeSecondsFromRequest)
            {
                continue;
            }
            best = calculation;
            wholeSecondsFromRequest = localWholeSecondsFromRequest;
        }
        return best;
    }
}

internal class OrderAnalyzerResult
{
    public OrderAnalyzerResult(
        bool recalculate,
        bool usePriorCalculation = false,
        IItemsCalculation calculation = null,
        DateTimeOffset? newEarliestRelease = null,
        DateTimeOffset? newRequestedTime = null,
        DateTimeOffset? usedEarliestRelease = null,
        DateTimeOffset? usedRequestedTime = null)
    {
        Recalculate = recalculate;
        UsePriorCalculation = usePriorCalculation;
        Calculation = calculation;
        NewEarliestRelease = newEarliestRelease;
        NewRequestedTime = newRequestedTime;
        UsedEarliestRelease = usedEarliestRelease;
        UsedRequestedTime = usedRequestedTime;
    }

    internal bool Recalculate { get; }

    internal bool UsePriorCalculation { get; }

    internal IItemsCalculation Calculation { get; }

    internal DateTimeOffset? NewEarliestRelease { get; }

    internal DateTimeOffset? NewRequestedTime { get; }

    internal DateTimeOffset? UsedEarliestRelease { get; }

    internal DateTimeOffset? UsedRequestedTime { get; }
}
