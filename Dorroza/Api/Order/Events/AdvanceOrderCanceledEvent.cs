/*
 * Event body carrying the full advance order that was canceled.
 */
namespace Dorroza.Api.Order.Events
{
    public class AdvanceOrderCanceledEvent
    {
        public AdvanceOrder Order { get; set; }
    }
}
