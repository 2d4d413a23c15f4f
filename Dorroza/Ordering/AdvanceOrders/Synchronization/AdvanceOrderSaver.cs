/*
 * Merges orders received from elsewhere into local persistence, matching incoming orders by id
 * against stored ones. Unknown orders with static data are created. Known orders whose change
 * carries a new status are updated and removed from the advance order list. All other orders are
 * left alone. Every change goes to the repository in one save call, and the return value counts
 * incoming orders that could not be applied.
 */
using Dorroza.Ordering.Persistence;
using Dorroza.State.AdvanceOrders;
using Microsoft.Extensions.Logging;

namespace Dorroza.Ordering.AdvanceOrders.Synchronization;
using Dorroza.State.AdvanceOrders.Site;

internal class AdvanceOrderSaver : IAdvanceOrderSaver
{
  private readonly IAdvanceOrderList _list;
  private readonly ILogger _logger;
  private readonly IOrderingRepository _repository;
  private readonly IAdvanceOrderTranslator _translator;

  public AdvanceOrderSaver(IOrderingRepository repository, IAdvanceOrderList list, IAdvanceOrderTranslator translator, ILogger<AdvanceOrderSaver> logger)
  {
    _list = list;
    _logger = logger;
    _repository = repository;
    _translator = translator;
  }

  public async Task<int> SaveOrdersAsync(List<AdvanceOrder> orders, CancellationToken cancellationToken)
  {
    int invalid = 0;
    List<AdvanceOrderInfo> newOrders = [];
    List<AdvanceOrderInfo> updatedOrders = [];

    List<Guid> incomingIds = orders.Select(o => o.Id).ToList();
    Dictionary<Guid, AdvanceOrderInfo> existingOrders = (await _repository.GetAdvanceOrdersAsync(incomingIds, cancellationToken))
      .ToDictionary(i => i.Id);

    foreach (AdvanceOrder incoming in orders)
    {
      existingOrders.TryGetValue(incoming.Id, out AdvanceOrderInfo? existing);

      if (existing is null)
      {
        // An order not stored locally can only be created from its static data; a change on its
        // own has nothing to apply to, so the order is counted as invalid.
        if (incoming.Static is null)
        {
          invalid++;
        }
        else
        {
          _logger.LogDebug("Saving new advance order {OrderId}.", incoming.Id);

          AdvanceOrderInfo order = _translator.ToPersistence(incoming);

          // Only new orders that still wait to be queued go into the list.
          if (order.Status is AdvanceOrderStatus.Internal or AdvanceOrderStatus.Received)
          {
            _list.Add(order);
          }

          newOrders.Add(order);
        }
      }
      else if (incoming.Change is not null && incoming.Change.Status != existing.Status)
      {
        _logger.LogDebug("Updating existing advance order {OrderId}.", incoming.Id);

        _translator.Update(existing, incoming.Change);
        // The updated order is removed from the list whatever its new status is.
        _list.RemoveOrder(existing.Id);

        updatedOrders.Add(existing);
      }
      else
      {
        _logger.LogDebug("Advance order {OrderId} is up to date.", incoming.Id);
      }
    }

    // Skipping the save when nothing changed avoids a repository call for batches that are
    // entirely up to date or entirely invalid.
    if (newOrders.Count > 0 || updatedOrders.Count > 0)
    {
      await _repository.SaveAdvanceOrdersAsync(newOrders, updatedOrders);
    }

    return invalid;
  }
}
