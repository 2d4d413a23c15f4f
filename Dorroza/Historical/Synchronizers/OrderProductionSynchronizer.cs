/*
 * Pushes order production records to the server in batches of up to 20. GetChanged visits orders
 * by production sync time and turns each qualifying order into one translated record. PushAsync
 * sends the list in slices and returns the newest sync time, which the base class keeps as the
 * next starting point.
 */
namespace Dorroza.Historical.Synchronizers;

using Dorroza.Historical.Server;
using Dorroza.Historical.Site;
using Dorroza.Historical.Translation;
using Dorroza.State;
using Microsoft.Extensions.Logging;

internal class OrderProductionSynchronizer(
    IOrderProductionsServiceClient serviceClient,
    IState state,
    IOrderProductionTranslator translator,
    ILogger<HistoricalDataService> logger) :
    Synchronizer
{
    private const int BatchCount = 20;

    private readonly ILogger _logger = logger;
    private readonly IOrderProductionsServiceClient _serviceClient = serviceClient;
    private readonly IState _state = state;
    private readonly IOrderProductionTranslator _translator = translator;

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
            _logger.LogDebug("No order productions to push to server.");

            // Null leaves the base class's stored last-push value unchanged.
            return null;
        }

        _logger.LogInformation("Pushing {Count} order productions to server.", changed.Count);

        var index = 0;
        while (index < changed.Count)
        {
            var inBatch = changed.Skip(index).Take(BatchCount).ToList();
            await _serviceClient.PushAsync(inBatch, cancellationToken);
            // The last slice may be shorter than a full batch. For example, 41 records go out as
            // 20, 20 and 1.
            index += BatchCount;
        }

        return changed.Max(i => i.SyncTime);
    }

    private List<OrderProduction> GetChanged(DateTimeOffset? changedSince)
    {
        List<OrderProduction> changed = [];

        // An order without a production sync time is excluded even when there is no cutoff. When a
        // cutoff exists, only times strictly after it count.
        _state.IterateOrders(
            a => a.ProductionSyncTime.HasValue &&
                 (!changedSince.HasValue ||
                  (a.ProductionSyncTime.Value > changedSince.Value)),
            a => a.ProductionSyncTime,
            a => changed.Add(_translator.Translate(a)));

        return changed;
    }
}
