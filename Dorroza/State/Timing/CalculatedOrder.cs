/*
 * Wraps an order's calculator, its computed calculation and the make stations it uses, and derives
 * timing flags by comparing the calculated finish with the order's thresholds. The target time is
 * the requested finish when one is set; otherwise it is creation time plus the target threshold,
 * but only for orders with a priority. ComparePriority ranks two wrapped orders by their priority
 * values.
 */
using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Calculators;

namespace Dorroza.State.Timing;

internal class CalculatedOrder : ICalculatedOrder
{
    private readonly IOrderCalculationInternal _calculation;
    private readonly IOrderCalculatorInternal _calculator;
    private readonly int[] _makeStations;

    public CalculatedOrder(IOrderCalculatorInternal calculator, IOrderCalculationInternal calculation, int[] makeStations)
    {
        _calculation = calculation;
        _calculator = calculator;
        _makeStations = makeStations;
    }

    private bool HasPriority => Order.Priority.HasValue;
    /// <summary>
    /// Null when the order is neither scheduled nor prioritized, or when TargetThreshold is unset;
    /// a null target makes IsLate and IsCritical false because lifted comparisons with null are
    /// false.
    /// </summary>
    private DateTimeOffset? TargetTime => IsScheduled ? Order.RequestedFinishTime : HasPriority ? Order.Created + Order.TargetThreshold : null;

    public IOrderCalculationInternal Calculation => _calculation;
    public IOrderCalculatorInternal Calculator => _calculator;
    /// <summary>
    /// Non-zero only when IsEarly holds, e.g. requested 12:00:00 and finish 11:58:30 give 90
    /// seconds.
    /// </summary>
    public TimeSpan EarlyTime => IsEarly ? Order.RequestedFinishTime!.Value - _calculation.Finish : TimeSpan.Zero;
    public bool HasTarget => Order.RequestedFinishTime.HasValue || Order.TargetThreshold.HasValue;
    public bool IsAsap => !Order.RequestedFinishTime.HasValue;
    public bool IsCritical => HasPriority && _calculation.Finish - TargetTime > Order.LateThreshold;
    /// <summary>
    /// EarlyThreshold only has to be set; any finish before the requested time counts as early.
    /// </summary>
    public bool IsEarly => IsScheduled && Order.EarlyThreshold.HasValue && _calculation.Finish < Order.RequestedFinishTime!.Value;
    public bool IsLate => _calculation.Finish > TargetTime;
    public bool IsScheduled => Order.RequestedFinishTime.HasValue;
    public int[] MakeStations => _makeStations;
    public IOrder Order => _calculator.Order;

    public int ComparePriority(ICalculatedOrder other)
    {
        int? thisPriority = Order.Priority;
        int? otherPriority = other.Calculator.Order.Priority;

        // A non-null priority sorts before null, and between two values the larger number sorts
        // first: this 2 against other 5 returns 1.
        return (thisPriority, otherPriority) switch
        {
            _ when thisPriority == otherPriority => 0,
            (null, _) => 1,
            (_, null) => -1,
            _ when thisPriority < otherPriority => 1,
            _ => -1
        };
    }
}
