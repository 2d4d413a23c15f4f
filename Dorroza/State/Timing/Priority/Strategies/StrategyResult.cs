/*
 * Outcome of a priority strategy: the index is always set, while the target's calculation and the
 * impacted orders are filled only on success.
 */
using Dorroza.State.Timing.Calculations;

namespace Dorroza.State.Timing.Priority.Strategies;

internal class StrategyResult
{
    public StrategyResult(
        bool success,
        int index,
        IOrderCalculationInternal? calculation = null,
        ICalculatedOrder[]? impactedOrders = null)
    {
        Calculation = calculation;
        ImpactedOrders = impactedOrders;
        Index = index;
        Success = success;
    }

    internal IOrderCalculationInternal? Calculation { get; }
    internal ICalculatedOrder[]? ImpactedOrders { get; }
    internal int Index { get; }
    internal bool Success { get; }
}
