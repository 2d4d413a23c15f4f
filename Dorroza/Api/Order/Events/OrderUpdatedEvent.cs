/*
 * Event body carrying the order that was updated.
 */
namespace Dorroza.Api.Order.Events
{
    public class OrderUpdatedEvent
    {
        public Order Order { get; set; }
    }
}
