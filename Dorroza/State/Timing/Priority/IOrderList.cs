/*
 * An ordered list of calculated orders with a current position that can step back or reset, plus a
 * Shifted sequence.
 */
namespace Dorroza.State.Timing.Priority;

interface IOrderList
{
    ICalculatedOrder Current { get; }
    int Index { get; }
    IReadOnlyList<ICalculatedOrder> Orders { get; }
    IEnumerable<ICalculatedOrder> Shifted { get; }

    void MovePrior();
    void Reset();
}
