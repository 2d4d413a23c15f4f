/*
 * Event body carrying the order that was fulfilled.
 */
namespace Dorroza.Api.Order.Events
{
    public class OrderFulfilledEvent
    {
        public Order Order { get; set; }
    }
}
