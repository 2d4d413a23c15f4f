/*
 * Creates a new Scenario for each call, so per-run state such as impacted make stations and
 * recorded recalculations is never shared; the calculated-order factory and slack calculator are
 * shared.
 */
namespace Dorroza.State.Timing.Priority.Scenarios;

internal class ScenarioFactory : IScenarioFactory
{
    private readonly ICalculatedOrderFactory _calculatedOrderFactory;
    private readonly ISlackCalculator _slackCalculator;

    public ScenarioFactory(
        ICalculatedOrderFactory calculatedOrderFactory,
        ISlackCalculator slackCalculator)
    {
        _calculatedOrderFactory = calculatedOrderFactory;
        _slackCalculator = slackCalculator;
    }

    public IScenario CreateScenario(
        Objective objective,
        IOrderList orderList,
        ICalculatedOrder targetOrder)
    {
        return new Scenario(objective, orderList, targetOrder, _calculatedOrderFactory, _slackCalculator);
    }
}
