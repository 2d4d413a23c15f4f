/*
 * Splits advance order change notification into a public interface with only the three events and
 * an internal one that adds the methods that raise them.
 */
using Dorroza.State.AdvanceOrders.Site;

namespace Dorroza.Ordering.AdvanceOrders.Changes;

public interface IAdvanceOrderChangeNotifier
{
    event Action<AdvanceOrder>? Canceled;
    event Action<AdvanceOrder>? Queued;
    event Action<AdvanceOrder>? Received;
}

internal interface IAdvanceOrderChangeNotifierInternal : IAdvanceOrderChangeNotifier
{
    void NotifyCanceled(AdvanceOrder order);
    void NotifyQueued(AdvanceOrder order);
    void NotifyReceived(AdvanceOrder order);
}
