/*
 * Advance order states Received, Queued, Canceled and Internal, with Received as zero.
 */
namespace Dorroza.State.AdvanceOrders;

public enum AdvanceOrderStatus
{
    Received,
    Queued,
    Canceled,
    Internal
}
