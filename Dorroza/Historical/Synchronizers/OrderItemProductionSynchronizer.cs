/*
 * Pushes order item productions taken from finished orders to the server, in batches of up to 20.
 * GetChanged visits finished orders by finished time. For each order, GetOrderItemProductions
 * appends the translated items whose sync time is set and later than the cutoff. The combined list
 * is then sorted by sync time. PushAsync sends it in slices and returns the newest sync time for
 * the base class to store.
 */
namespace Dorroza.Historical.Synchronizers;

using Dorroza.Historical.Server;
using Dorroza.Historical.Site;
using Dorroza.Historical.Translation;
using Dorroza.State;
using Microsoft.Extensions.Logging;

internal class OrderItemProductionSynchronizer(
    IOrderItemProductionsServiceClient serviceClient,
    IState state,
    IOrderItemProductionTranslator translator,
    ILogger<HistoricalDataService> logger) :
    Synchronizer
{
    private const int BatchCount = 20;

    private readonly ILogger _logger = logger;
    private readonly IOrderItemProductionsServiceClient _serviceClient = serviceClient;
    private readonly IState _state = state;
    private readonly IOrderItemProductionTranslator _translator = translator;

    public override SynchronizerType SynchronizerType => SynchronizerType.OrderProduction;

    protected override async Task<DateTimeOffset?> GetLastPushedAsync(CancellationToken cancellationToken)
    {
        return await _serviceClient.GetLastPushedAsync(cancellationToken);
    }

    protected override async Task<DateTimeOffset?> PushAsync(DateTimeOffset? lastPushed, CancellationToken cancellationToken)
    {
        var changed = GetChanged(lastPushed);

        if (changed.Count == 0)
        {
            _logger.LogDebug("No order item productions to push to server.");

            return null;
        }

        _logger.LogInformation("Pushing {Count} order item production(s) to server.", changed.Count);

        var index = 0;
        while (index < changed.Count)
        {
            var inBatch = changed.Skip(index).Take(BatchCount).ToList();
            await _serviceClient.PushAsync(inBatch, cancellationToken);
            // Index advances by a full batch each time, so 45 items go out as slices starting at
            // 0, 20 and 40, holding 20, 20 and 5 items. The loop stops once index reaches 60.
            index += BatchCount;
        }

        // Because the list is sorted by SyncTime, this maximum is also the sync time of the last
        // item sent.
        return changed.Max(i => i.SyncTime);
    }

    private List<OrderItemProduction> GetChanged(DateTimeOffset? changedSince)
    {
        List<OrderItemProduction> changed = [];

        _state.IterateOrders(
            a => a.IsFinished,
            a => a.FinishedTime,
            order => GetOrderItemProductions(order, changed, changedSince));

        // Items arrive grouped by order, not by time. Sorting by SyncTime makes the batches go out
        // oldest first.
        return changed.OrderBy(i => i.SyncTime).ToList();
    }

    private List<OrderItemProduction> GetOrderItemProductions(IOrder order, List<OrderItemProduction> items, DateTimeOffset? changedSince)
    {
        foreach (var orderItem in order.Items)
        {
            // An item without a sync time is always skipped. Otherwise it is kept when there is no
            // cutoff or its sync time is strictly later than the cutoff, so an item stamped
            // exactly at the cutoff is left out.
            if (!orderItem.SyncTime.HasValue ||
                (changedSince.HasValue && !(orderItem.SyncTime.Value > changedSince.Value)))
            {
                continue;
            }

            var o = _translator.Translate(orderItem);
            items.Add(o);
        }

        return items;
    }
}
