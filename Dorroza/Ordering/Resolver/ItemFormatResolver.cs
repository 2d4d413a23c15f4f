/*
 * Collects the numbers of every configured item format that applies to an order item. A format
 * applies when its name equals the item name, ignoring case. It also applies when its item group
 * contains the item number, or when the mapping comparer matches the group's mappings against the
 * name, source id or source group id.
 */
using Dorroza.Settings;
using Dorroza.Settings.Comparers;
using System.Collections.Generic;

namespace Dorroza.Ordering.Resolver;

internal class ItemFormatResolver : IItemFormatResolver
{
    private readonly IMappingComparer _mappingComparer;
    private readonly ISettingsService _settingsService;

    public ItemFormatResolver(ISettingsService settingsService, IMappingComparer mappingComparer)
    {
        _settingsService = settingsService;
        _mappingComparer = mappingComparer;
    }

    public List<int> Resolve(string name, string? sourceId, string? sourceGroupId, int? item)
    {
        // All formats are checked, not only the first match, and an empty list comes back when
        // none apply.
        var formats = new List<int>();
        var itemFormats = _settingsService.GetItemFormats();

        foreach (var f in itemFormats)
        {
            // A name match adds the format without looking up its item group at all.
            if (string.Equals(f.Name, name, System.StringComparison.OrdinalIgnoreCase))
            {
                formats.Add(f.Number);
            }
            else if (IsMatch(f.ItemGroup, name, sourceId, sourceGroupId, item))
            {
                formats.Add(f.Number);
            }
        }

        return formats;
    }

    private bool IsMatch(int itemGroupNumber, string name, string? sourceId, string? sourceGroupId, int? item)
    {
        // A format whose item group number is not configured can only match by name.
        var g = _settingsService.GetItemGroup(itemGroupNumber);

        if (g != null)
        {
            if (g.Items != null && item != null && g.Items.Contains(item.Value))
            {
                return true;
            }

            if (_mappingComparer.IsMatch(g.Mappings, name, sourceId, sourceGroupId))
            {
                return true;
            }
        }

        return false;
    }

}
