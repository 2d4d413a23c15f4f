/*
 * A priority strategy that runs and returns a StrategyResult.
 */
namespace Dorroza.State.Timing.Priority.Strategies;

interface IPriorityStrategy
{
    StrategyResult Execute();
}
