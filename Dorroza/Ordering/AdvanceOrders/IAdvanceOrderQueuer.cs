/*
 * Declares a queuer that queues one advance order by id or a batch, reporting queued orders and
 * wake requests through events.
 */
namespace Dorroza.Ordering.AdvanceOrders;

internal interface IAdvanceOrderQueuer
{
    event Action<AdvanceOrder>? OrderQueued;
    event Action<List<AdvanceOrder>>? OrdersQueued;
    event Action? WakeRequested;

    void Initialize();
    Task QueueOrderAsync(Guid id);
    Task<int?> QueueOrdersAsync(CancellationToken cancellationToken);
}
