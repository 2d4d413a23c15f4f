/*
 * Event body carrying the order that was received.
 */
namespace Dorroza.Api.Order.Events
{
    public class OrderReceivedEvent
    {
        public Order Order { get; set; }
    }
}
