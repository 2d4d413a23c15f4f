/*
 * Handles a newly received advance order. It writes the order's row to the repository, adds that
 * row to the in-memory list, queues the order for synchronization and raises the received
 * notification. The repository write is awaited first, so if it throws, the list, the synchronizer
 * and the listeners are never touched.
 */
using Dorroza.Ordering.AdvanceOrders.Changes;
using Dorroza.Ordering.AdvanceOrders.Synchronization;
using Dorroza.Ordering.Persistence;

namespace Dorroza.Ordering.AdvanceOrders.Tasks;

/// <summary>
/// Provides the implementation for adding order tasks.
/// </summary>
internal class AddOrderTask(
    AdvanceOrder order,
    IAdvanceOrderTranslator translator,
    IOrderingRepository repository,
    IAdvanceOrderList list,
    IAdvanceOrderSynchronizer synchronizer,
    IAdvanceOrderChangeNotifierInternal changeNotifier)
{
    private readonly IAdvanceOrderChangeNotifierInternal _changeNotifier = changeNotifier;
    private readonly IAdvanceOrderList _list = list;
    private readonly AdvanceOrder _order = order;
    private readonly IOrderingRepository _repository = repository;
    private readonly IAdvanceOrderSynchronizer _synchronizer = synchronizer;
    private readonly IAdvanceOrderTranslator _translator = translator;

    internal async Task ExecuteAsync()
    {
        // The row carries the Details JSON and ItemCount derived from the order.
        var persistence = _translator.ToPersistence(_order);
        await _repository.AddAdvanceOrderAsync(persistence);
        _list.Add(persistence);

        _synchronizer.Queue(_order, true);

        // Listeners are notified only after the order is stored, listed and queued.
        _changeNotifier.NotifyReceived(_order);
    }
}
