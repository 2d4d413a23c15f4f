/*
 * Event body carrying the order that became ready.
 */
namespace Dorroza.Api.Order.Events
{
    public class OrderReadyEvent
    {
        public Order Order { get; set; }
    }
}
