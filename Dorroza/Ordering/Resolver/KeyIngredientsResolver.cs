/*
 * Lists the key ingredients an order item counts toward, each with its multiplier. Every entry of
 * every key ingredient names an item group. An entry applies when that group contains the item
 * number, or when the group's mappings match the name, source id or source group id. This is the
 * same group test that ItemFormatResolver uses.
 */
using Dorroza.Settings;
using Dorroza.Settings.Comparers;
using Dorroza.Settings.Site;
using Dorroza.State.Services;
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.Ordering.Resolver;

internal class KeyIngredientsResolver : IKeyIngredientsResolver
{
    private readonly IMappingComparer _mappingComparer;
    private readonly ISettingsService _settingsService;

    public KeyIngredientsResolver(ISettingsService settingsService, IMappingComparer mappingComparer)
    {
        _mappingComparer = mappingComparer;
        _settingsService = settingsService;
    }

    public List<NewItemKeyIngredient>? Resolve(string name, string? sourceId, string? sourceGroupId, int? item)
    {
        var results = new List<NewItemKeyIngredient>();
        var keyIngredients = _settingsService.GetKeyIngredients().ToList();

        foreach (var k in keyIngredients)
        {
            foreach (var i in k.Items)
            {
                // Each matching entry adds its own result. For example, a key ingredient with two
                // entries (multipliers 1 and 2) that both match yields two results with the same
                // key ingredient number.
                if (MatchesItemGroup(i.ItemGroup, name, sourceId, sourceGroupId, item))
                {
                    results.Add(new NewItemKeyIngredient
                    {
                        KeyIngredient = k.Number,
                        Multiplier = i.Multiplier
                    });
                }
            }
        }

        // Null is returned, rather than an empty list, when nothing matched.
        return results.Count > 0 ? results : null;
    }

    private bool MatchesItemGroup(int itemGroup, string name, string? sourceId, string? sourceGroupId, int? item)
    {
        // An entry whose group number is not configured never matches.
        var g = _settingsService.GetItemGroup(itemGroup);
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
