/*
 * Finds the configured item for an incoming order item. Items are checked in name order, and the
 * first one whose source names contain the name or whose source ids contain the source id is
 * returned, both ignoring case. If none match, the result is null.
 */
using Dorroza.Settings;
using Dorroza.Settings.Site;
using System;
using System.Linq;

namespace Dorroza.Ordering.Resolver;

internal class ItemResolver : IItemResolver
{
    private readonly ISettingsService _settingsService;

    public ItemResolver(ISettingsService settingsService)
    {
        _settingsService = settingsService;
    }

    public Item? Resolve(string name, string? sourceId)
    {
        foreach (var i in _settingsService.GetItems().OrderBy(i => i.Name).ToList())
        {
            if (i.SourceNames != null && i.SourceNames.Contains(name, StringComparer.OrdinalIgnoreCase))
            {
                return i;
            }

            // A null source id only skips the id check, so the name can still match.
            if (i.SourceIds != null && sourceId != null && i.SourceIds.Contains(sourceId, StringComparer.OrdinalIgnoreCase))
            {
                return i;
            }
        }

        return null;
    }
}
