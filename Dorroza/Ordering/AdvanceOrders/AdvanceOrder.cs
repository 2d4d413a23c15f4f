using Dorroza.State.AdvanceOrders;
using Dorroza.State.AdvanceOrders.Site;

namespace Dorroza.Ordering.AdvanceOrders;

/// <summary>
/// The device's own view of an advance order: the static details fixed at receipt, plus its id and
/// the state that moves with it (status, queued and canceled times).
/// </summary>
public class AdvanceOrder : AdvanceOrderStatic
{
    public Guid Id { get; set; }
    public AdvanceOrderStatus Status { get; set; }
    public DateTimeOffset? QueuedTime { get; set; }
    public DateTimeOffset? CanceledTime { get; set; }
}
