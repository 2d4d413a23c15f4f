/*
 * Row shape for an advance order kept in the ordering database: a Guid key, the application, name,
 * item count and details, plus request and receipt times, a status, and nullable queued and
 * canceled times.
 */
using Dorroza.State.AdvanceOrders;

namespace Dorroza.Ordering.Persistence;

internal class AdvanceOrderInfo
{
    public Guid Id { get; set; }
    public Guid Application { get; set; }
    public string Name { get; set; } = null!;
    public int ItemCount { get; set; }
    public DateTimeOffset RequestedTime { get; set; }
    public string Details { get; set; } = null!;
    public DateTimeOffset ReceivedTime { get; set; }
    public AdvanceOrderStatus Status { get; set; }
    public DateTimeOffset? QueuedTime { get; set; }
    public DateTimeOffset? CanceledTime { get; set; }
}
