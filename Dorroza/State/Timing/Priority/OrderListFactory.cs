/*
 * Wraps a list of calculated orders in an OrderList whose cursor starts at its end.
 */
namespace Dorroza.State.Timing.Priority;

internal class OrderListFactory : IOrderListFactory
{
    public IOrderList Create(List<ICalculatedOrder> orders)
    {
        return new OrderList(orders);
    }
}
