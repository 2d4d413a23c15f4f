/*
 * Creates a strategy for an objective, a calculated order and an order list.
 */
namespace Dorroza.State.Timing.Priority.Strategies;

interface IPriorityStrategyFactory
{
    IPriorityStrategy CreateStrategy(Objective objective, ICalculatedOrder order, IOrderList orderList);
}
