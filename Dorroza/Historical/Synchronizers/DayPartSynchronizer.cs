/*
 * Pushes changed day parts from local state to the server in a single request. The base class
 * passes in a cutoff, which is the last push time rewound by its fixed offset. GetChanged then
 * collects and translates the day parts changed after it, and resolves them in a second pass.
 * PushAsync returns the newest sync time, which the base class keeps as the start point for the
 * next run.
 */
namespace Dorroza.Historical.Synchronizers;

using Dorroza.Historical.Server;
using Dorroza.Historical.Site;
using Dorroza.Historical.Translation;
using Dorroza.State;
using Microsoft.Extensions.Logging;
using DayPart = Dorroza.Historical.Site.DayPart;

internal class DayPartSynchronizer(
    IDayPartsServiceClient serviceClient,
    IState state,
    IDayPartTranslator translator,
    ILogger<HistoricalDataService> logger) :
    Synchronizer
{
    private readonly ILogger _logger = logger;
    private readonly IDayPartsServiceClient _serviceClient = serviceClient;
    private readonly IState _state = state;
    private readonly IDayPartTranslator _translator = translator;

    public override SynchronizerType SynchronizerType => SynchronizerType.DayPart;

    protected override async Task<DateTimeOffset?> GetLastPushedAsync(CancellationToken cancellationToken)
    {
        return await _serviceClient.GetLastPushedAsync(cancellationToken);
    }

    protected override async Task<DateTimeOffset?> PushAsync(DateTimeOffset? lastPushed, CancellationToken cancellationToken)
    {
        var changed = GetChanged(lastPushed);

        if (changed.Count == 0)
        {
            _logger.LogDebug("No day parts to push to server.");

            // Null tells the base class that nothing was pushed, so its stored last-push value
            // stays as it was.
            return null;
        }

        _logger.LogInformation("Pushing {Count} day part(s) to server.", changed.Count);

        await _serviceClient.PushAsync(changed, cancellationToken);

        // The result is the newest item's sync time, not the current time. If the pushed items are
        // stamped 10:00 and 10:05, the next cutoff starts from 10:05.
        return changed.Max(i => i.SyncTime);
    }

    private List<DayPart> GetChanged(DateTimeOffset? changedSince)
    {
        List<DayPart> changed = [];

        // With no cutoff, every day part is selected, as on a first push. Otherwise the comparison
        // is strict, so an item stamped exactly at the cutoff is skipped.
        _state.IterateDayParts(
            a => !changedSince.HasValue || a.SyncTime > changedSince,
            a => a.SyncTime,
            a => changed.Add(_translator.Translate(a)));

        // Resolve runs only after every item has been translated and added.
        changed.ForEach(_translator.Resolve);

        return changed;
    }
}
