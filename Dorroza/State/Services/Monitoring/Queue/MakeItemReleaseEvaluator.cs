/*
 * Decides whether a make item may be released now. It first checks the item's stored expected
 * release time, and otherwise recalculates its order's timing against the current time.
 * Recalculations are cached per order in the passed context, so items of one order in a release
 * pass share one calculation.
 */
using System;
using System.Collections.Generic;
using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Calculators;

namespace Dorroza.State.Services.Monitoring.Queue;

internal class MakeItemReleaseEvaluator : IMakeItemReleaseEvaluator
{
    public MakeItemReleaseEvaluator(IState state, IOrderCalculatorFactory orderCalculatorFactory, ITimeProvider timeProvider)
    {
        _orderCalculatorFactory = orderCalculatorFactory;
        _state = state;
        _timeProvider = timeProvider;
    }

    public bool CanRelease(IMakeItem item, MakeItemReleaseContext context)
    {
        var now = _timeProvider.GetLocalNow();

        // Item and order state are read under the state lock, so the checks and the calculation
        // see one consistent state.
        using (_state.LockObject.EnterScope())
        {
            if (item.IsFinished || item.IsReleased)
                return false;

            if (item.ExpectedReleaseTime <= now)
                return true;

            // Example: with a stored time of 12:05, now 12:00 and a recalculated time of 11:59,
            // the item can go now.
            return Recalculate(item, context.Calculations, now) <= now;
        }
    }

    private DateTimeOffset Recalculate(IMakeItem item, Dictionary<Guid, IOrderCalculation> calculations, DateTimeOffset currentTime)
    {
        return Recalculate(item.Order, calculations, currentTime).GetExpectedReleaseTime(item);
    }

    private IOrderCalculation Recalculate(Guid orderId, Dictionary<Guid, IOrderCalculation> calculations, DateTimeOffset currentTime)
    {
        if (!calculations.TryGetValue(orderId, out var calculation))
        {
            var order = _state.GetOrder(orderId);
            // The requested time is ignored only in the calculation for orders that are already
            // released.
            var options = order.IsReleased ? OrderCalculatorOptions.IgnoreRequestedTime : OrderCalculatorOptions.None;
            calculation = _orderCalculatorFactory
                .CreateCalculator(order, currentTime)
                .Calculate(options);

            // The calculation is cached even when it shows the item not yet due, so later items of
            // the same order reuse it.
            calculations.Add(orderId, calculation);
        }

        return calculation;
    }

    private readonly IOrderCalculatorFactory _orderCalculatorFactory;
    private readonly IState _state;
    private readonly ITimeProvider _timeProvider;
}
