/*
 * Walks backward from the order list's current position, trying to move one order ahead of each
 * earlier order in turn. At each step it releases the passed order's existing calculation once,
 * runs a scenario, and keeps Success and Skip results; a failure ends the walk. UsePrior then
 * keeps the furthest successful result and restores its recalculations along with every other
 * released order. When no scenario succeeded, it restores everything.
 */
using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Priority.Scenarios;

namespace Dorroza.State.Timing.Priority.Strategies;

internal class PriorityStrategy : IPriorityStrategy
{
    private readonly Objective _objective;
    private readonly ICalculatedOrder _order;
    private readonly IOrderList _orderList;
    /// <summary>
    /// Only Success and Skip results are added, because a Failed scenario breaks the loop first.
    /// </summary>
    private readonly List<ScenarioResult> _priorResults;
    /// <summary>
    /// Orders whose existing calculations this strategy released, each at most once.
    /// </summary>
    private readonly HashSet<ICalculatedOrder> _released;
    private readonly IScenarioFactory _scenarioFactory;
    private readonly Dictionary<Guid, ICalculatedOrder> _skipped;

    public PriorityStrategy(
        Objective objective,
        ICalculatedOrder order,
        IOrderList orderList,
        IScenarioFactory scenarioFactory)
    {
        _objective = objective;
        _orderList = orderList;
        _order = order;
        _priorResults = new List<ScenarioResult>();
        _released = [];
        _scenarioFactory = scenarioFactory;
        _skipped = [];
    }

    public StrategyResult Execute()
    {
        if (_orderList.Current == null) {
            return new StrategyResult(false, CalculateIndex());
        }

        ReleaseExisting(_order);
        do {
            var current = _orderList.Current!;
            ReleaseExisting(current);
            var scenario = _scenarioFactory.CreateScenario(_objective, _orderList, _order);
            var scenarioResult = scenario.Execute();
            if (scenarioResult.Code == ScenarioResultCode.Failed) {
                break;
            }

            if (scenarioResult.Code == ScenarioResultCode.Skip) {
                _skipped.Add(current.Order.Id, current);
            } else {
                // A successful move's recalculations are released again so the next, earlier
                // scenario is computed without them; UsePrior restores the one it keeps.
                ReleaseResult(scenarioResult);
            }

            _priorResults.Add(scenarioResult);
            _orderList.MovePrior();
        } while (_orderList.Current != null);

        return UsePrior();
    }

    private int CalculateIndex()
    {
        // The result index is one past the stop position, plus one for each trailing Skip.
        // Example: Index 3 with the last two results Skip gives 6.
        var index = _orderList.Index + 1;
        for (var i = _priorResults.Count - 1; i >= 0; i--) {
            if (_priorResults[i].Code != ScenarioResultCode.Skip) {
                break;
            }

            index += 1;
        }

        return index;
    }

    private static void Release(ICalculatedOrder order)
    {
        order.Calculator.Release(order.Calculation);
    }

    private void ReleaseExisting(ICalculatedOrder order)
    {
        if (_released.Add(order)) {
            Release(order);
        }
    }

    private static void ReleaseResult(ScenarioResult result)
    {
        Release(result.TargetOrder);

        foreach (var impactedOrder in result.ImpactedOrders) {
            Release(impactedOrder);
        }
    }

    private static void Restore(ICalculatedOrder order)
    {
        order.Calculator.Restore(order.Calculation);
    }

    private void RestoreReleased()
    {
        foreach (var item in _released) {
            Restore(item);
        }
    }

    private static void RestoreResult(ScenarioResult result)
    {
        Restore(result.TargetOrder);

        foreach (var impactedOrder in result.ImpactedOrders) {
            Restore(impactedOrder);
        }
    }

    /// <summary>
    /// Skipped orders that the chosen result recalculated are restored through that result instead,
    /// so only the rest get their old calculations back.
    /// </summary>
    private void RestoreSkipped(ICalculatedOrder[] impactedOrders)
    {
        foreach (var order in impactedOrders) {
            _skipped.Remove(order.Order.Id);
        }

        foreach (var order in _skipped.Values) {
            Restore(order);
        }
    }

    private StrategyResult UsePrior()
    {
        // LastOrDefault picks the furthest-back success, because results are added while walking
        // backward.
        var result = _priorResults.LastOrDefault(i => i.Code == ScenarioResultCode.Success);
        if (result == null) {
            RestoreReleased();
            return new StrategyResult(false, CalculateIndex());
        }

        // When the walk stopped on a failure, the order it failed at was released but belongs to
        // no result, so its old calculation is restored here.
        if (_orderList.Current != null) {
            Restore(_orderList.Current);
        }

        RestoreSkipped(result.ImpactedOrders);
        RestoreResult(result);
        return new StrategyResult(true, CalculateIndex(), result.TargetOrder.Calculation, result.ImpactedOrders);
    }
}
