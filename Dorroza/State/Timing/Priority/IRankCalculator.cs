/*
 * Computes an integer rank for the order at a given index within a list.
 */
namespace Dorroza.State.Timing.Priority;

interface IRankCalculator
{
    int Calculate(IReadOnlyList<ICalculatedOrder> orders, int index);
}
