/*
 * Pulls settings for a set of requested types in batches and applies them through per-type
 * handlers. UpdateAsync keeps sending every outstanding request to IRemoteSettingsProvider until
 * none remain. Each batch removes the types that came back, applies the successful ones with their
 * handler, clears them from the shared markedForRefresh dictionary, and records those whose
 * handler reported changes. Failures are counted, and the totals are returned as a
 * RefreshSettingsResult. State accumulates across batches, so one instance serves one update run.
 */
using Dorroza.Settings.Handlers;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.Settings.Refresh
{
    internal class SettingsUpdater : ISettingsUpdater
    {
        private readonly List<string> _changedTypes;
        private int _failedCount;
        private readonly Dictionary<string, ISettingHandler> _handlers;
        private readonly ILogger _logger;
        private readonly System.Collections.Concurrent.ConcurrentDictionary<string, ISettingHandler> _markedForRefresh;
        private readonly Dictionary<string, SettingRequest> _requests;
        private readonly IRemoteSettingsProvider _settingsProvider;

        public SettingsUpdater(
            List<SettingRequest> requests,
            Dictionary<string, ISettingHandler> handlers,
            System.Collections.Concurrent.ConcurrentDictionary<string, ISettingHandler> markedForRefresh,
            IRemoteSettingsProvider settingsProvider,
            ILogger logger)
        {
            _changedTypes = new List<string>();
            _handlers = handlers;
            _logger = logger;
            _markedForRefresh = markedForRefresh;
            // ToDictionary throws if two requests share a Type, so each requested type must appear
            // once.
            _requests = requests
                .ToDictionary(i => i.Type);
            _settingsProvider = settingsProvider;
        }

        public async Task<RefreshSettingsResult> UpdateAsync(CancellationToken cancellationToken)
        {
            // Example: three types are requested and the reply covers two; the next batch asks
            // only for the third.
            while (_requests.Count > 0)
            {
                await ProcessBatchAsync(cancellationToken);
            }

            return new RefreshSettingsResult(_changedTypes, _failedCount);
        }

        private async Task ProcessBatchAsync(CancellationToken cancellationToken)
        {
            _logger.LogDebug(
                "Retrieving settings for {Count} types.",
                _requests.Count);

            SettingsRequest settingsRequest = new()
            {
                Types = _requests.Values.ToArray()
            };

            SettingsResult? result = await _settingsProvider.GetSettingsAsync(settingsRequest, cancellationToken);

            if (result == null)
            {
                // With no reply at all, every outstanding type counts as failed, so four pending
                // types add four, and the run ends.
                _failedCount += _requests.Count;
                _requests.Clear();
            }
            else
            {
                if (result.Types.Length == 0)
                {
                    // An empty reply ends the run without counting any outstanding type as failed.
                    _requests.Clear();
                }
                else
                {
                    _logger.LogDebug(
                        "Processing settings results.");

                    foreach (SettingResult settingResult in result.Types)
                    {
                        if (settingResult.Success)
                        {
                            // Every type that comes back needs an entry in _handlers, and a
                            // successful result must carry LastUpdated.
                            ISettingHandler handler = _handlers[settingResult.Type];
                            int changes = await handler.ApplyUpdatesAsync(
                                settingResult.Records,
                                settingResult.LastUpdated!.Value,
                                cancellationToken);

                            // This dictionary is the caller's own instance, so the caller sees the
                            // removal.
                            _markedForRefresh.Remove(settingResult.Type, out _);

                            if (changes > 0)
                            {
                                _changedTypes.Add(settingResult.Type);
                            }
                        }
                        else
                        {
                            _logger.LogError(
                                "Failed retrieving settings for type {Type}.",
                                settingResult.Type);

                            _failedCount++;
                        }

                        _requests.Remove(settingResult.Type);
                    }

                    _logger.LogDebug(
                        "Settings results processed.");
                }
            }
        }
    }
}
