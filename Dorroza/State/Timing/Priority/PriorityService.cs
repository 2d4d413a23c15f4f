/*
 * Decides whether an order can be placed ahead of other orders and where it belongs. Orders with a
 * target time pursue the TargetTime objective, and ASAP orders pursue AsapUntargeted. Any other
 * order is not prioritized. The strategy built for the objective works over the order list; on
 * success its index, calculation and impacted orders are returned. Otherwise the index is one past
 * the list cursor. With AssignRank, a rank is computed for the slot just after the cursor and
 * written into the relevant calculation.
 */
using Dorroza.State.Timing.Priority.Strategies;
using Dorroza.State.Timing.Calculations;

namespace Dorroza.State.Timing.Priority;

internal class PriorityService : IPriorityService
{
    private readonly IRankCalculator _rankCalculator;

    private readonly IPriorityStrategyFactory _strategyFactory;

    public PriorityService(IPriorityStrategyFactory strategyFactory, IRankCalculator rankCalculator)
    {
        _rankCalculator = rankCalculator;
        _strategyFactory = strategyFactory;
    }

    public PriorityResult Evaluate(ICalculatedOrder order, IOrderListProvider orderListProvider, PriorityOptions options)
    {
        IOrderList orderList = orderListProvider.CreateOrderList();

        Objective objective;
        // A target time takes precedence over ASAP when an order has both.
        if (order.HasTarget)
        {
            objective = Objective.TargetTime;
        }
        else if (order.IsAsap)
        {
            objective = Objective.AsapUntargeted;
        }
        else
        {
            return NotPrioritized(order, orderList, options);
        }

        StrategyResult result = AchieveObjective(objective, order, orderList);

        if (result.Success) return Prioritized(result, orderList, options);

        return NotPrioritized(order, orderList, options);
    }

    private void AssignRank(IOrderCalculationInternal calculation, IOrderList orderList)
    {
        // The slot is one past the cursor, wherever the strategy left it. For an untouched list of
        // 3 orders the cursor is 2, so the index is 3, equal to Count, and the rank becomes the
        // last rank plus 20.
        int rank = _rankCalculator.Calculate(orderList.Orders, orderList.Index + 1);
        calculation.Rank = rank;
    }

    private StrategyResult AchieveObjective(Objective objective, ICalculatedOrder calculatedOrder,
        IOrderList orderList)
    {
        IPriorityStrategy strategy = _strategyFactory.CreateStrategy(objective, calculatedOrder, orderList);
        return strategy.Execute();
    }

    private PriorityResult NotPrioritized(ICalculatedOrder order, IOrderList orderList, PriorityOptions options)
    {
        if (options.HasFlag(PriorityOptions.AssignRank)) AssignRank(order.Calculation, orderList);

        // When no strategy ran, a fresh list gives Count here, so the order goes at the end; an
        // empty list gives -1 + 1 = 0.
        return new PriorityResult(false, orderList.Index + 1);
    }

    private PriorityResult Prioritized(StrategyResult result, IOrderList orderList, PriorityOptions options)
    {
        if (options.HasFlag(PriorityOptions.AssignRank))
            AssignRank(result.Calculation!, orderList);

        return new PriorityResult(true, result.Index, result.Calculation, result.ImpactedOrders);
    }
}
