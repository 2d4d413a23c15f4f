/*
 * Pushes changed orders to the server in batches of up to 10. GetChanged selects orders with a
 * sync time later than the cutoff, or all orders when there is none, and translates each one. It
 * then resolves every translated order in a second pass. PushAsync sends the orders in slices and
 * returns the newest sync time for the base class to store.
 */
namespace Dorroza.Historical.Synchronizers;

using Dorroza.Historical.Server;
using Dorroza.Historical.Site;
using Dorroza.Historical.Translation;
using Dorroza.State;
using Microsoft.Extensions.Logging;
using Order = Dorroza.Historical.Site.Order;

internal class OrderSynchronizer(
    IOrdersServiceClient serviceClient,
    IState state,
    IOrderTranslator translator,
    ILogger<HistoricalDataService> logger) :
    Synchronizer
{
    private const int BatchCount = 10;

    private readonly ILogger _logger = logger;
    private readonly IOrdersServiceClient _serviceClient = serviceClient;
    private readonly IState _state = state;
    private readonly IOrderTranslator _translator = translator;

    public override SynchronizerType SynchronizerType => SynchronizerType.Order;

    protected override async Task<DateTimeOffset?> GetLastPushedAsync(CancellationToken cancellationToken)
    {
        return await _serviceClient.GetLastPushedAsync(cancellationToken);
    }

    protected override async Task<DateTimeOffset?> PushAsync(DateTimeOffset? lastPushed, CancellationToken cancellationToken)
    {
        var changed = GetChanged(lastPushed);

        if (changed.Count == 0)
        {
            _logger.LogDebug("No orders to push to server.");

            // Null means nothing was sent, so the base class keeps its previous last-push value.
            return null;
        }

        _logger.LogInformation("Pushing {Count} order(s) to server.", changed.Count);

        var index = 0;
        while (index < changed.Count)
        {
            var inBatch = changed.Skip(index).Take(BatchCount).ToList();
            await _serviceClient.PushAsync(inBatch, cancellationToken);
            // Ten orders go in each request, so 25 orders are sent as 10, 10 and 5.
            index += BatchCount;
        }

        return changed.Max(i => i.SyncTime);
    }

    private List<Order> GetChanged(DateTimeOffset? changedSince)
    {
        List<Order> changed = [];

        // The comparison is strict, so an order stamped exactly at the cutoff is not matched.
        // Orders changed shortly before the last push are sent again only because the base class
        // rewinds the cutoff.
        _state.IterateOrders(
            o => !changedSince.HasValue || o.SyncTime > changedSince,
            o => o.SyncTime,
            o => changed.Add(_translator.Translate(o)));

        changed.ForEach(_translator.Resolve);

        return changed;
    }
}
