/*
 * Pairs an order with its internal calculator and calculation, adds status flags, an early time
 * span and make station ids, and compares priority with another calculated order.
 */
namespace Dorroza.State.Timing;

using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Calculators;

interface ICalculatedOrder
{
    IOrderCalculationInternal Calculation { get; }
    IOrderCalculatorInternal Calculator { get; }
    TimeSpan EarlyTime { get; }
    bool HasTarget { get; }
    bool IsAsap { get; }
    bool IsCritical { get; }
    bool IsEarly { get; }
    bool IsLate { get; }
    bool IsScheduled { get; }
    int[] MakeStations { get; }
    IOrder Order { get; }

    int ComparePriority(ICalculatedOrder other);
}
