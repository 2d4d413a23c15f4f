/*
 * Event body carrying the order that was finished.
 */
namespace Dorroza.Api.Order.Events
{
    public class OrderFinishedEvent
    {
        public Order Order { get; set; }
    }
}
