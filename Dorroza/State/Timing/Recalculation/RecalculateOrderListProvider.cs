/*
 * Supplies order lists over a given list of calculated orders. It passes that list itself to the
 * factory on each call, so each returned OrderList starts its cursor at the end.
 */
using Dorroza.State.Timing.Priority;

namespace Dorroza.State.Timing.Recalculation;

internal class RecalculateOrderListProvider : IOrderListProvider
{
    private readonly IOrderListFactory _orderListFactory;

    private readonly List<ICalculatedOrder> _orders;

    public RecalculateOrderListProvider(List<ICalculatedOrder> orders, IOrderListFactory orderListFactory)
    {
        _orderListFactory = orderListFactory;
        _orders = orders;
    }

    public IOrderList CreateOrderList()
    {
        return _orderListFactory.Create(_orders);
    }
}
