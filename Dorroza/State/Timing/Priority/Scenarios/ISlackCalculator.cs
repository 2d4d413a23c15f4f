/*
 * Decides whether the new target and current orders have greater slack than the original pair.
 */
namespace Dorroza.State.Timing.Priority.Scenarios;

interface ISlackCalculator
{
    bool IsGreaterSlack(
        ICalculatedOrder originalTarget, 
        ICalculatedOrder originalCurrent, 
        ICalculatedOrder newTarget, 
        ICalculatedOrder newCurrent);
}
