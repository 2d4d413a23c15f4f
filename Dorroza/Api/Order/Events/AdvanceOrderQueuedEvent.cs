/*
 * Event body carrying the full advance order that was queued.
 */
namespace Dorroza.Api.Order.Events
{
    public class AdvanceOrderQueuedEvent
    {
        public AdvanceOrder Order { get; set; }
    }
}
