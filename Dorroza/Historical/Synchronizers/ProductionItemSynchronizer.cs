/*
 * Pushes production items from two local sources, make items and expo items, to the server in
 * batches of up to 20. GetChanged first collects make items and then expo items. Each must have a
 * sync time later than the cutoff and is translated by its own method. Every item in the combined
 * list is then resolved. PushAsync sends the list in slices and returns the newest sync time.
 */
namespace Dorroza.Historical.Synchronizers;

using Dorroza.Historical.Server;
using Dorroza.Historical.Site;
using Dorroza.Historical.Translation;
using Dorroza.State;
using Microsoft.Extensions.Logging;
using ProductionItem = Dorroza.Historical.Site.ProductionItem;

internal class ProductionItemSynchronizer(
    IProductionItemsServiceClient serviceClient,
    IState state,
    IProductionItemTranslator translator,
    ILogger<HistoricalDataService> logger) :
    Synchronizer
{
    private const int BatchCount = 20;

    private readonly ILogger _logger = logger;
    private readonly IProductionItemsServiceClient _serviceClient = serviceClient;
    private readonly IState _state = state;
    private readonly IProductionItemTranslator _translator = translator;

    public override SynchronizerType SynchronizerType => SynchronizerType.ProductionItem;

    protected override async Task<DateTimeOffset?> GetLastPushedAsync(CancellationToken cancellationToken)
    {
        return await _serviceClient.GetLastPushedAsync(cancellationToken);
    }

    protected override async Task<DateTimeOffset?> PushAsync(DateTimeOffset? lastPushed, CancellationToken cancellationToken)
    {
        var changed = GetChanged(lastPushed);

        if (changed.Count == 0)
        {
            _logger.LogDebug("No production items to push to server.");

            // Null leaves the base class's stored last-push value unchanged.
            return null;
        }

        _logger.LogInformation("Pushing {Count} production item(s) to server.", changed.Count);

        var index = 0;
        while (index < changed.Count)
        {
            var inBatch = changed.Skip(index).Take(BatchCount).ToList();
            await _serviceClient.PushAsync(inBatch, cancellationToken);
            index += BatchCount;
        }

        // The list follows source order rather than time order, so this maximum covers both
        // sources. For example, a make item at 10:05 and an expo item at 10:02 give 10:05.
        return changed.Max(i => i.SyncTime);
    }

    private List<ProductionItem> GetChanged(DateTimeOffset? changedSince)
    {
        List<ProductionItem> changed = [];

        // A make item without a sync time is never included. With a cutoff, only times strictly
        // after it are included.
        _state.IterateMakeItems(
            m =>
                m.SyncTime.HasValue &&
                (!changedSince.HasValue ||
                 (m.SyncTime.Value > changedSince.Value)),
            m => m.SyncTime!.Value,
            m => changed.Add(_translator.TranslateMakeItem(m)));

        // Expo items are appended after all make items, so batches follow source order and may mix
        // older and newer items.
        _state.IterateExpoItems(
            e =>
                e.SyncTime.HasValue &&
                (!changedSince.HasValue ||
                 (e.SyncTime.Value > changedSince.Value)),
            e => e.SyncTime!.Value,
            e => changed.Add(_translator.TranslateExpoItem(e)));

        // Resolve runs after both sources have been added, so make items and expo items are
        // resolved alike.
        changed.ForEach(_translator.Resolve);

        return changed;
    }
}
