/*
 * Builds a fresh SettingsUpdater on each call, combining the caller's requests, handler map and
 * shared markedForRefresh dictionary with the injected remote provider and logger. A new instance
 * per call matters because each updater accumulates its own outstanding requests, changed types
 * and failure count.
 */
using Dorroza.Settings.Handlers;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;

namespace Dorroza.Settings.Refresh
{
    internal class SettingsUpdaterFactory : ISettingsUpdaterFactory
    {
        private readonly ILogger _logger;
        private readonly IRemoteSettingsProvider _settingsProvider;

        public SettingsUpdaterFactory(
            IRemoteSettingsProvider settingsProvider,
            ILogger<SettingsUpdater> logger)
        {
            _logger = logger;
            _settingsProvider = settingsProvider;
        }

        public ISettingsUpdater CreateUpdater(
            List<SettingRequest> requests,
            Dictionary<string, ISettingHandler> handlers,
            ConcurrentDictionary<string, ISettingHandler> markedForRefresh)
        {
            return new SettingsUpdater(
                requests,
                handlers,
                markedForRefresh,
                _settingsProvider,
                _logger);
        }
    }
}
