/*
 * Carries the outcome of a priority evaluation: whether the order was moved, the index at which it
 * belongs, and, when moved, its new calculation and the other orders whose calculations changed.
 */
using Dorroza.State.Timing.Calculations;

namespace Dorroza.State.Timing.Priority;

internal class PriorityResult
{
    public PriorityResult(bool prioritized, int index,
        IOrderCalculationInternal? calculation = null, ICalculatedOrder[]? impactedOrders = null)
    {
        Prioritized = prioritized;
        Index = index;
        Calculation = calculation;
        ImpactedOrders = impactedOrders;
    }

    internal bool Prioritized { get; }
    internal int Index { get; }
    internal IOrderCalculationInternal? Calculation { get; }
    internal ICalculatedOrder[]? ImpactedOrders { get; }
}
