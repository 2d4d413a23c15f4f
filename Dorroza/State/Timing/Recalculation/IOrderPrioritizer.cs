/*
 * Takes a target order and the existing orders, and returns a target order paired with an integer
 * position.
 */
namespace Dorroza.State.Timing.Recalculation;

using System.Numerics;

interface IOrderPrioritizer
{
    (ICalculatedOrder TargetOrder, int Position) Execute(ICalculatedOrder targetOrder, List<ICalculatedOrder> existingOrders);
}
