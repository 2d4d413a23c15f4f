/*
 * Wraps one site advance order as a message for the notification layer.
 */
using Dorroza.Notification.Site;

namespace Dorroza.Ordering.AdvanceOrders.Peering;

using Dorroza.State.AdvanceOrders.Site;

internal class AdvanceOrderMessage(AdvanceOrder order) : IMessage
{
    public AdvanceOrder Order { get; } = order;
}
