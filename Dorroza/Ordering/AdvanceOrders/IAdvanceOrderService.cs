/*
 * Declares the advance order service: local orders are added, cancelled, queued and read, while
 * GetOrdersAsync, ReconcileOrdersAsync and SaveOrderAsync work on the site form exchanged between
 * devices.
 */
using Dorroza.State.AdvanceOrders.Site;
using SiteAdvanceOrder = Dorroza.State.AdvanceOrders.Site.AdvanceOrder;

namespace Dorroza.Ordering.AdvanceOrders;

internal interface IAdvanceOrderService
{
    event Action? AdvanceOrdersChanged;

    Task AddOrderAsync(AdvanceOrder order);
    Task CancelOrderAsync(Guid id);
    AdvanceOrder GetOrder(Guid id);
    List<AdvanceOrder> GetOrders(bool receivedOnly = true);
    Task<List<SiteAdvanceOrder>> GetOrdersAsync(
        List<AdvanceOrderRequest> requests,
        CancellationToken cancellationToken
    );
    Task QueueOrderAsync(Guid id);
    Task<ReconcileReply> ReconcileOrdersAsync(
        ReconcileRequest request,
        CancellationToken cancellationToken
    );
    /// <summary>
    /// sourceDevice is the number of the device the order came from, as the peer push route passes
    /// it.
    /// </summary>
    Task SaveOrderAsync(SiteAdvanceOrder order, int sourceDevice);
    void Start();
    void Stop();
}
