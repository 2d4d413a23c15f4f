/*
 * Event body carrying the order that was started.
 */
namespace Dorroza.Api.Order.Events
{
    public class OrderStartedEvent
    {
        public Order Order { get; set; }
    }
}
