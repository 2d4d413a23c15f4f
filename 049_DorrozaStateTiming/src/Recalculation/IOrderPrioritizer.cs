namespace Dorroza.State.Timing.Recalculation;

using System.Numerics;

/// <summary>
/// Returns the prioritized order together with its rank.
/// </summary>
interface IOrderPrioritizer
{
    (ICalculatedOrder Order, int Rank) Execute(ICalculatedOrder targetOrder, List<ICalculatedOrder> existingOrders);
}
