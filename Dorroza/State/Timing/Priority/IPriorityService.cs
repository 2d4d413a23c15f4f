/*
 * Evaluates one calculated order's priority using an order list provider and options.
 */
namespace Dorroza.State.Timing.Priority;

interface IPriorityService
{
    PriorityResult Evaluate(ICalculatedOrder order, IOrderListProvider orderListProvider, PriorityOptions options);
}
