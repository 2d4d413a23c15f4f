/*
 * Pushes order detail updates to the server in batches of up to 50. GetChanged selects orders by
 * their details sync time and turns each one into a single translated update. PushAsync sends the
 * updates in slices and returns the newest sync time, which the base class keeps for the next run.
 */
namespace Dorroza.Historical.Synchronizers;

using Dorroza.Historical.Server;
using Dorroza.Historical.Site;
using Dorroza.Historical.Translation;
using Dorroza.State;
using Microsoft.Extensions.Logging;

internal class OrderUpdateSynchronizer(
    IOrderUpdatesServiceClient serviceClient,
    IState state,
    IOrderUpdateTranslator translator,
    ILogger<HistoricalDataService> logger) :
    Synchronizer
{
    private const int BatchCount = 50;

    private readonly ILogger _logger = logger;
    private readonly IOrderUpdatesServiceClient _serviceClient = serviceClient;
    private readonly IState _state = state;
    private readonly IOrderUpdateTranslator _translator = translator;

    public override SynchronizerType SynchronizerType => SynchronizerType.OrderUpdate;

    protected override async Task<DateTimeOffset?> GetLastPushedAsync(CancellationToken cancellationToken)
    {
        return await _serviceClient.GetLastPushedAsync(cancellationToken);
    }

    protected override async Task<DateTimeOffset?> PushAsync(DateTimeOffset? lastPushed, CancellationToken cancellationToken)
    {
        var changed = GetChanged(lastPushed);

        if (changed.Count == 0)
        {
            _logger.LogDebug("No orders updates to push to server.");

            // Returning null keeps the previously stored last-push time.
            return null;
        }

        _logger.LogInformation("Pushing {Count} order update(s) to server.", changed.Count);

        var index = 0;
        while (index < changed.Count)
        {
            var inBatch = changed.Skip(index).Take(BatchCount).ToList();
            await _serviceClient.PushAsync(inBatch, cancellationToken);
            // With 120 updates, the requests carry 50, 50 and 20.
            index += BatchCount;
        }

        return changed.Max(i => i.SyncTime);
    }

    private List<OrderUpdate> GetChanged(DateTimeOffset? changedSince)
    {
        List<OrderUpdate> changed = [];

        // The filter uses DetailsSyncTime rather than the order's own sync time. An order with no
        // details sync time produces no update, even on a first push without a cutoff.
        _state.IterateOrders(
            a => a.DetailsSyncTime.HasValue &&
                 (!changedSince.HasValue ||
                  (a.DetailsSyncTime.Value > changedSince.Value)),
            a => a.DetailsSyncTime,
            a => changed.Add(_translator.Translate(a)));

        return changed;
    }
}
