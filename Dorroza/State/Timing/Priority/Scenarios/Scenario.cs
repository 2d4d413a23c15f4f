/*
 * Tests one priority move: whether the target order may be placed ahead of the order list's
 * current order. Execute first applies the cheap rules: make stations, overlap, critical, late,
 * early, priority and requested finish. ExecuteCore then recalculates the target, the current
 * order and every shifted order that shares make stations, using the IgnoreRequestedTime option.
 * It rejects the move if any moved order becomes invalid or if the total slack grows. Every
 * recalculation is recorded so that a failure can release them all; on success they stay in place
 * and are returned.
 */
using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Calculators;

namespace Dorroza.State.Timing.Priority.Scenarios;

internal class Scenario : IScenario
{
    private readonly ICalculatedOrderFactory _calculatedOrderFactory;
    /// <summary>
    /// Seeded with the target's make stations and widened by each overlapping order, so overlap
    /// spreads from order to order.
    /// </summary>
    private readonly HashSet<int> _makeStationsImpacted;
    /// <summary>
    /// Recalculations in the order they were made. The target's comes first, which is why Skip(1)
    /// in the success result leaves only the moved orders.
    /// </summary>
    private readonly List<ICalculatedOrder> _newCalculations;
    private readonly Objective _objective;
    private readonly IOrderList _orderList;
    private readonly ISlackCalculator _slackCalculator;
    private readonly ICalculatedOrder _targetOrder;

    public Scenario(
        Objective objective,
        IOrderList orderList,
        ICalculatedOrder targetOrder,
        ICalculatedOrderFactory calculatedOrderFactory,
        ISlackCalculator slackCalculator)
    {
        _calculatedOrderFactory = calculatedOrderFactory;
        var makeStationsImpacted = new HashSet<int>();
        foreach (var makeStation in targetOrder.MakeStations) {
            makeStationsImpacted.Add(makeStation);
        }

        _makeStationsImpacted = makeStationsImpacted;
        _newCalculations = [];
        _objective = objective;
        _orderList = orderList;
        _slackCalculator = slackCalculator;
        _targetOrder = targetOrder;
    }

    public ScenarioResult Execute()
    {
        var current = _orderList.Current!;
        // A current order with no make stations fails before any recalculation, so there is
        // nothing to release.
        if (current.MakeStations.Length == 0) {
            return new ScenarioResult(ScenarioResultCode.Failed);
        }

        if (!MakeStationsOverlap(current)) {
            return new ScenarioResult(ScenarioResultCode.Skip);
        }

        if (!CanMoveCurrent()) {
            return Failed();
        }

        return ExecuteCore();
    }

    private ICalculatedOrder Calculate(ICalculatedOrder order)
    {
        var calculation = order.Calculator.CalculateInternal(OrderCalculatorOptions.IgnoreRequestedTime);
        var calculatedOrder = _calculatedOrderFactory.Create(
            order.Calculator,
            calculation,
            order.MakeStations);

        _newCalculations.Add(calculatedOrder);
        return calculatedOrder;
    }

    private bool CanMoveCurrent()
    {
        var current = _orderList.Current!;
        // The checks run in a fixed order and the first decisive one wins. A critical current
        // order never moves, a critical target always moves it, and an early current order gives
        // way if the target is not early or is less early. Otherwise priority decides, then
        // scheduling. With equal priority an unscheduled current order stays, a scheduled current
        // order yields to an unscheduled target, and between two scheduled orders the current one
        // moves only when the target's requested finish is earlier.
        if (current.IsCritical) {
            return false;
        }

        if (_targetOrder.IsCritical) {
            return true;
        }

        if (current.IsLate) {
            // A late order gives way only to a late target, and never under the TargetTime objective.
            if (_objective == Objective.TargetTime || !_targetOrder.IsLate) {
                return false;
            }
        }

        if (current.IsEarly) {
            if (!_targetOrder.IsEarly || current.EarlyTime > _targetOrder.EarlyTime) {
                return true;
            }
        }

        var compare = _targetOrder.ComparePriority(current);
        if (compare < 0) {
            return false;
        }

        if (compare > 0) {
            return true;
        }

        if (!current.IsScheduled) {
            return false;
        }

        if (!_targetOrder.IsScheduled) {
            return true;
        }

        var targetTime = _targetOrder.Order.RequestedFinishTime;
        var currentTime = current.Order.RequestedFinishTime;
        if (!targetTime.HasValue || !currentTime.HasValue) {
            return false;
        }
        return targetTime < currentTime;
    }

    private ScenarioResult ExecuteCore()
    {
        var current = _orderList.Current!;
        var calculatedTarget = Calculate(_targetOrder);
        var calculatedCurrent = Calculate(current);
        // The move fails if the recalculated current order is invalid. It also fails if the summed
        // slack of target and current grows while both orders were early, or while the target is
        // not late.
        if (!IsValidMove(calculatedCurrent) ||
            current.IsEarly && _targetOrder.IsEarly &&
            _slackCalculator.IsGreaterSlack(_targetOrder, _orderList.Current, calculatedTarget, calculatedCurrent) ||
            !_targetOrder.IsLate &&
            _slackCalculator.IsGreaterSlack(_targetOrder, _orderList.Current, calculatedTarget, calculatedCurrent)) {
            return Failed();
        }

        // Shifted orders are filtered lazily, so each overlap test also widens the impacted
        // stations for the orders that follow it.
        var shiftedMakeOrders = _orderList.Shifted.Where(MakeStationsOverlap);
        foreach (var shiftedMakeOrder in shiftedMakeOrders) {
            var calculatedShiftedMakeOrder = Calculate(shiftedMakeOrder);
            if (!IsValidMove(calculatedShiftedMakeOrder)) {
                return Failed();
            }
        }

        return new ScenarioResult(
            ScenarioResultCode.Success,
            calculatedTarget,
            _newCalculations.Skip(1).ToArray());
    }

    /// <summary>
    /// After recalculation a moved order is invalid if it is critical, and always valid against a
    /// critical target. A late moved order is valid only under an objective other than TargetTime,
    /// with a late target that has strictly higher priority.
    /// </summary>
    private bool IsValidMove( ICalculatedOrder movedOrder)
    {
        if (movedOrder.IsCritical) {
            return false;
        }

        if (_targetOrder.IsCritical) {
            return true;
        }

        if (movedOrder.IsLate) {
            if (_objective == Objective.TargetTime || !_targetOrder.IsLate ||
                _targetOrder.ComparePriority(movedOrder) <= 0) {
                return false;
            }
        }

        return true;
    }

    private ScenarioResult Failed()
    {
        Release();
        return new ScenarioResult(ScenarioResultCode.Failed);
    }

    /// <summary>
    /// Adds the order's stations only when at least one of them is already impacted. Example:
    /// target {1} and current {1,2} give the set {1,2}; a shifted order {2,3} then overlaps and
    /// makes it {1,2,3}.
    /// </summary>
    private bool MakeStationsOverlap(ICalculatedOrder order)
    {
        if (order.MakeStations.All(i => !_makeStationsImpacted.Contains(i))) {
            return false;
        }

        foreach (var makeStation in order.MakeStations) {
            _makeStationsImpacted.Add(makeStation);
        }

        return true;
    }

    private void Release()
    {
        foreach (var calculation in _newCalculations) {
            calculation.Calculator.Release(calculation.Calculation);
        }
    }
}
