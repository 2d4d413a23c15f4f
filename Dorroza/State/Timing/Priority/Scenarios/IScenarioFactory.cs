/*
 * Creates a scenario for an objective, an order list and one calculated order.
 */
namespace Dorroza.State.Timing.Priority.Scenarios;

interface IScenarioFactory
{
    IScenario CreateScenario(
        Objective objective,
        IOrderList orderList, 
        ICalculatedOrder calculatedOrder);
}
