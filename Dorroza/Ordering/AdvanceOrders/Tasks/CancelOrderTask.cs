/*
 * Cancels an advance order by id. It finds the row in the in-memory list and removes it there,
 * then stamps the cancel time and Canceled status on the row and saves it. It then queues a
 * status-only site form for synchronization and notifies listeners with the full local order. The
 * row object from the list is the one updated, persisted and translated.
 */
using Dorroza.Ordering.AdvanceOrders.Changes;
using Dorroza.Ordering.AdvanceOrders.Synchronization;
using Dorroza.Ordering.Persistence;
using Dorroza.State.AdvanceOrders;
using Microsoft.Extensions.Logging;

namespace Dorroza.Ordering.AdvanceOrders.Tasks;

/// <summary>
/// Provides the implementation for canceling orders tasks.
/// </summary>
internal class CancelOrderTask(
    Guid id,
    IOrderingRepository repository,
    IAdvanceOrderList list,
    IAdvanceOrderTranslator translator,
    IAdvanceOrderSynchronizer synchronizer,
    IAdvanceOrderChangeNotifierInternal changeNotifier,
    ILogger logger)
{
    private readonly IAdvanceOrderChangeNotifierInternal _changeNotifier = changeNotifier;
    private readonly Guid _id = id;
    private readonly IAdvanceOrderList _list = list;
    private readonly ILogger _logger = logger;
    private readonly IOrderingRepository _repository = repository;
    private readonly IAdvanceOrderSynchronizer _synchronizer = synchronizer;
    private readonly IAdvanceOrderTranslator _translator = translator;

    internal async Task ExecuteAsync()
    {
        var order = _list.GetById(_id);
        // An unknown id is only logged, and nothing is persisted or synchronized.
        if (order == null)
        {
            _logger.LogWarning("Advance order {Id} not found for cancellation.", _id);
            return;
        }

        // If the list reports that removal failed, the task stops silently, without saving,
        // syncing or notifying.
        if (_list.RemoveOrder(_id) == false)
        {
            return;
        }

        // DateTimeOffset.Now records local time with its offset.
        order.CanceledTime = DateTimeOffset.Now;
        order.Status = AdvanceOrderStatus.Canceled;
        await _repository.UpdateAdvanceOrderAsync(order);

        // With full false, only Id and Change are sent. Change is present because the status is
        // now Canceled rather than Internal.
        var info = _translator.ToSite(order, false);
        _synchronizer.Queue(info, null);

        // ToLocal deserializes Details, so listeners get items and contact data, not just the
        // status.
        var local = _translator.ToLocal(order);
        _changeNotifier.NotifyCanceled(local);
    }
}
