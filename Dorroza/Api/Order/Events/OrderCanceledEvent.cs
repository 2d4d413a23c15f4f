/*
 * Event body carrying the order that was canceled.
 */
namespace Dorroza.Api.Order.Events
{
    public class OrderCanceledEvent
    {
        public Order Order { get; set; }
    }
}
