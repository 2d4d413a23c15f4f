/*
 * Places one calculated order into a list already built during recalculation, without assigning
 * ranks. The list provider wraps existingOrders itself. When the order is prioritized, it is
 * rebuilt with the new calculation while keeping its calculator and make stations. Each impacted
 * order then replaces the entry in existingOrders that holds the same Order. The returned index is
 * where the caller inserts the order.
 */
using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Priority;

namespace Dorroza.State.Timing.Recalculation;

internal class OrderPrioritizer : IOrderPrioritizer
{
    private readonly ICalculatedOrderFactory _calculatedOrderFactory;

    private readonly IOrderListFactory _orderListFactory;

    private readonly IPriorityService _priorityService;

    public OrderPrioritizer(IPriorityService priorityService, ICalculatedOrderFactory calculatedOrderFactory,
        IOrderListFactory orderListFactory)
    {
        _calculatedOrderFactory = calculatedOrderFactory;
        _orderListFactory = orderListFactory;
        _priorityService = priorityService;
    }

    public (ICalculatedOrder TargetOrder, int Position) Execute(ICalculatedOrder targetOrder,
        List<ICalculatedOrder> existingOrders)
    {
        // PriorityOptions.None is passed below, so ranks are left for RankAdjustor to settle after
        // the whole list is built.
        RecalculateOrderListProvider provider = new(existingOrders, _orderListFactory);

        PriorityResult result = _priorityService.Evaluate(targetOrder, provider, PriorityOptions.None);

        if (result.Prioritized)
        {
            targetOrder = _calculatedOrderFactory.Create(targetOrder.Calculator, result.Calculation!, targetOrder.MakeStations);
            ResolveImpacted(result.ImpactedOrders!, existingOrders);
        }

        return new ValueTuple<ICalculatedOrder, int>(targetOrder, result.Index);
    }

    private static void ResolveImpacted(ICalculatedOrder[] impactedOrders, List<ICalculatedOrder> existingOrders)
    {
        foreach (ICalculatedOrder impactedOrder in impactedOrders)
        {
            // Entries are matched by Order reference. If an impacted order is not in the list,
            // FindIndex returns -1 and the assignment throws ArgumentOutOfRangeException.
            int index = existingOrders.FindIndex(o => o.Order == impactedOrder.Order);
            existingOrders[index] = impactedOrder;
        }
    }
}
