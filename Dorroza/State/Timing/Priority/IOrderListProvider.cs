/*
 * Supplies order lists, as the priority service receives one of these providers.
 */
namespace Dorroza.State.Timing.Priority;

interface IOrderListProvider
{
    IOrderList CreateOrderList();
}
