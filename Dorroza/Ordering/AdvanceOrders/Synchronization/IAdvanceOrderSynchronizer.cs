/*
 * Declares a synchronizer that queues local or site orders, accepts full sync requests, runs a
 * sync pass and raises WakeRequested.
 */
using SiteAdvanceOrder = Dorroza.State.AdvanceOrders.Site.AdvanceOrder;

namespace Dorroza.Ordering.AdvanceOrders.Synchronization;

internal interface IAdvanceOrderSynchronizer
{
    event Action? WakeRequested;

    void Initialize();
    void Queue(AdvanceOrder order, bool full);
    void Queue(SiteAdvanceOrder order, int? sourceDevice);
    void RequestFullSync();
    Task<int?> SynchronizeAsync(CancellationToken cancellationToken);
}
