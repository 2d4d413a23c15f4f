/*
 * Recalculates timing for every unfinished, uncanceled order and returns only those whose timing
 * changed by enough to report. Under the state lock it orders the orders, builds a context that
 * excludes all of their ids, runs the recalculator and turns each result into a timing with a
 * per-order threshold. Options choose that threshold: CaptureAll reports every change,
 * CaptureReleasingSoon reports any change for orders with a component about to release, and
 * otherwise only changes at or past the 30-second threshold count.
 */
using Dorroza.State.Timing.Recalculation;

namespace Dorroza.State.Timing;

internal class OrderTimingChangeIdentifier : IOrderTimingChangeIdentifier
{
    /// <summary>
    /// Serves both as the look-ahead window for ReleasingSoon and as the default change threshold.
    /// </summary>
    private const int ReleasingSoonThresholdSeconds = 30;

    private readonly ICalculationContextFactory _contextFactory;
    private readonly IOrderRecalculatorFactory _recalculatorFactory;
    private readonly IState _state;
    private readonly ITimeProvider _timeProvider;

    public OrderTimingChangeIdentifier(
        IState state,
        ICalculationContextFactory contextFactory,
        IOrderRecalculatorFactory recalculatorFactory,
        ITimeProvider timeProvider)
    {
        _contextFactory = contextFactory;
        _recalculatorFactory = recalculatorFactory;
        _state = state;
        _timeProvider = timeProvider;
    }

    public OrderTimingWithId[] IdentifyChanges(OrderTimingChangeIdentifierOptions options = OrderTimingChangeIdentifierOptions.None)
    {
        DateTimeOffset now = _timeProvider.GetLocalNow();

        // The lock covers ordering, context creation and recalculation, so state cannot change
        // between reading orders and computing their timing.
        using (_state.LockObject.EnterScope())
        {
            // Every order returned is also added to excludedOrders, which is handed to the station
            // timing provider.
            IEnumerable<IOrder> orders = GetPrioritizedOrderList(out HashSet<Guid> excludedOrders);
            ICalculationContext context = _contextFactory.CreateContext(now, excludedOrders);

            return RecalculateOrders(orders, options, context);
        }
    }

    private IEnumerable<IOrder> GetPrioritizedOrderList(out HashSet<Guid> excludedOrders)
    {
        List<IOrder> primaryOrders = [];
        List<IOrder> secondaryOrders = [];
        excludedOrders = [];

        IEnumerable<IOrder> remainingOrders = _state.GetOrders()
                                           .Where(i => !i.IsFinished && !i.IsCanceled)
                                           .OrderBy(i => i.Rank);

        foreach (IOrder order in remainingOrders)
        {
            excludedOrders.Add(order.Id);

            // Started or released orders go first; within each group the rank order from the query
            // is kept.
            if (order.IsStarted || order.IsReleased)
            {
                primaryOrders.Add(order);
            }
            else
            {
                secondaryOrders.Add(order);
            }
        }

        // Concat is lazy, so the lists are read when the recalculator enumerates them inside the
        // lock.
        return primaryOrders.Concat(secondaryOrders);
    }

    private static int? GetChangeThreshold(ICalculatedOrder calculatedOrder, DateTimeOffset currentTime, OrderTimingChangeIdentifierOptions options)
    {
        // CaptureAll wins over CaptureReleasingSoon when both flags are set.
        if (options.HasFlag(OrderTimingChangeIdentifierOptions.CaptureAll))
        {
            // all changes
            return null;
        }

        if (options.HasFlag(OrderTimingChangeIdentifierOptions.CaptureReleasingSoon) && ReleasingSoon(calculatedOrder, currentTime))
        {
            // any change to orders releasing soon regardless of the size of the change
            return 1;
        }

        // only significant changes
        return ReleasingSoonThresholdSeconds;
    }

    private OrderTimingWithId[] RecalculateOrders(IEnumerable<IOrder> orders, OrderTimingChangeIdentifierOptions options, ICalculationContext context)
    {
        List<OrderTimingWithId> changes = [];
        IEnumerable<ICalculatedOrder> calculatedOrders = _recalculatorFactory.Create(orders, context).Execute();

        foreach (ICalculatedOrder calculatedOrder in calculatedOrders)
        {
            int? threshold = GetChangeThreshold(calculatedOrder, context.CurrentTimeTruncated, options);
            // A null timing is skipped, so only orders that produce a timing at this threshold are
            // returned.
            OrderTimingWithId? timing = calculatedOrder.Calculation.ToTiming<OrderTimingWithId>(threshold);

            if (timing is not null)
            {
                timing.Id = calculatedOrder.Order.Id;
                changes.Add(timing);
            }
        }

        return changes.ToArray();
    }

    private static bool ReleasingSoon(ICalculatedOrder calculatedOrder, DateTimeOffset currentTime)
    {
        // With a current time of 12:00:00 the window ends at 12:00:30.
        DateTimeOffset releaseThreshold = currentTime.AddSeconds(ReleasingSoonThresholdSeconds);

        foreach (Calculations.IItemCalculation itemCalculation in calculatedOrder.Calculation.ItemsCalculation.ItemCalculations)
        {
            foreach (Calculations.IComponentCalculation componentCalculation in itemCalculation.ComponentCalculations)
            {
                // Components already released are ignored; one unreleased component due by the
                // window end is enough to return true.
                if (!componentCalculation.Component.IsReleased && componentCalculation.Release <= releaseThreshold)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
