/*
 * Builds an updater from setting requests, a handler dictionary and a concurrent dictionary of
 * handlers marked for refresh.
 */
using Dorroza.Settings.Handlers;
using Dorroza.Settings.Site;
using System.Collections.Concurrent;

namespace Dorroza.Settings.Refresh;

internal interface ISettingsUpdaterFactory
{
    ISettingsUpdater CreateUpdater(List<SettingRequest> requests, Dictionary<string, ISettingHandler> handlers, ConcurrentDictionary<string, ISettingHandler> markedForRefresh);
}
