/*
 * Works out which service items an ordered item triggers and how many of each. Resolve walks every
 * configured service item and skips those limited to destinations that do not include the given
 * one. It tests each remaining trigger through MatchesItemGroup, which checks the trigger's item
 * group first by item number and then by mappings. The count for each service item number is the
 * sum of the multipliers of its matching triggers.
 */
using Dorroza.Settings;
using Dorroza.Settings.Comparers;
using Dorroza.Settings.Site;
using Dorroza.State.Services;
using System.Collections.Generic;

namespace Dorroza.Ordering.Resolver;

internal class ServiceItemsResolver(ISettingsService settingsService, IMappingComparer mappingComparer) : IServiceItemsResolver
{
    private readonly IMappingComparer _mappingComparer = mappingComparer;
    private readonly ISettingsService _settingsService = settingsService;


    public List<NewItemServiceItem> Resolve(string name,
                                            string sourceId,
                                            string sourceGroupId,
                                            int? item,
                                            int? destination)
    {
        var countLookup = new Dictionary<int, int>();
        foreach (ServiceItem tServiceItem in _settingsService.GetServiceItems().ToList())
        {
            // A destination-limited service item is always skipped when destination is null.
            if (!tServiceItem.LimitByDestination 
                || (destination.HasValue
                && tServiceItem.Destinations.Contains(destination.Value)))
            {
                foreach(var trigger in tServiceItem.Triggers)
                {
                    if (MatchesItemGroup(trigger, name, sourceId, sourceGroupId, item))
                    {
                        // Counts add up across triggers, and across service items that share a
                        // number. For example, two matching triggers with multipliers 1 and 2 give
                        // a Count of 3.
                        if (countLookup.ContainsKey(tServiceItem.Number))
                        {
                            countLookup[tServiceItem.Number] += trigger.Multiplier;
                        }
                        else
                        {
                            countLookup.Add(tServiceItem.Number, trigger.Multiplier);
                        }
                    }
                }
            }
        }
        // When no trigger matches, the result is an empty list.
        List<NewItemServiceItem> serviceItems = [];
        foreach(var kvp in countLookup)
        {
            serviceItems.Add(new() { ServiceItem = kvp.Key, Count = kvp.Value });
        }
        return serviceItems;
    }

    private bool MatchesItemGroup(ServiceItemTrigger trigger, string name, string sourceId, string sourceGroupId, int? item)
    {
        var itemGroup = _settingsService.GetItemGroup(trigger.ItemGroup, false);
        if (itemGroup != null)
        {
            // An unknown item group never matches. Otherwise, an item number found in the group's
            // Items list matches before the name and source ids are compared with the group's
            // mappings.
            if (itemGroup.Items != null && item.HasValue && itemGroup.Items.Contains(item.Value))
            {
                return true;
            }
            if (_mappingComparer.IsMatch(itemGroup.Mappings, name, sourceId, sourceGroupId))
            {
                return true;
            }
        }
        return false;
    }
}
