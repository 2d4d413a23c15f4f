/*
 * Creates a new PriorityStrategy for each call; a strategy keeps track of released and skipped
 * orders, so it serves a single run.
 */
using Dorroza.State.Timing.Priority.Scenarios;

namespace Dorroza.State.Timing.Priority.Strategies;

internal class PriorityStrategyFactory : IPriorityStrategyFactory
{
    private readonly IScenarioFactory _scenarioFactory;

    public PriorityStrategyFactory(IScenarioFactory scenarioFactory)
    {
        _scenarioFactory = scenarioFactory;
    }

    public IPriorityStrategy CreateStrategy(Objective objective, ICalculatedOrder order, IOrderList orderList)
    {
        return new PriorityStrategy(objective, order, orderList, _scenarioFactory);
    }
}
