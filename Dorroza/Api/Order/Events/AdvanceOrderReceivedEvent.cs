/*
 * Event body carrying the full advance order that was received.
 */
namespace Dorroza.Api.Order.Events
{
    public class AdvanceOrderReceivedEvent
    {
        public AdvanceOrder Order { get; set; }
    }
}
