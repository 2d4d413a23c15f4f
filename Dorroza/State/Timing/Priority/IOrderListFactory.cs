/*
 * Builds an order list from a list of calculated orders.
 */
namespace Dorroza.State.Timing.Priority;

interface IOrderListFactory
{
    IOrderList Create(List<ICalculatedOrder> orders);
}
