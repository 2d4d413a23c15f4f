/*
 * Maps an order's source channel name and source id onto a configured ordering channel. Resolve
 * first asks the mapping comparer, then tries a case-insensitive match on channel name. If neither
 * finds a channel, it returns the raw source name with no channel number or destination.
 */
using Dorroza.Settings;
using Dorroza.Settings.Comparers;
using System.Linq;

namespace Dorroza.Ordering.Resolver;

internal class ChannelResolver : IChannelResolver
{
    private readonly IMappingComparer _mappingComparer;
    private readonly ISettingsService _settingsService;

    public ChannelResolver(ISettingsService settingsService, IMappingComparer mappingComparer)
    {
        _settingsService = settingsService;
        _mappingComparer = mappingComparer;
    }

    public ResolvedChannel Resolve(string sourceName, string sourceId)
    {
        // Sorting by name means that when several channels match, the alphabetically first one
        // wins. The sorted query is not materialized, so it is re-sorted on each of the up to
        // three enumerations below.
        var channels = _settingsService.GetOrderingChannels().OrderBy(i => i.Name);

        var c = FindByMappings(channels, sourceName, sourceId);
        if (c != null)
        {
            return new ResolvedChannel(c.Number, null, c.Destination);
        }

        c = channels.FirstOrDefault(i => string.Equals(i.Name, sourceName, System.StringComparison.OrdinalIgnoreCase));
        if (c != null)
        {
            return new ResolvedChannel(c.Number, null, c.Destination);
        }

        // When nothing matched, the number and destination are null and the source name is carried
        // through instead.
        return new ResolvedChannel(null, sourceName, null);
    }

    private Dorroza.Settings.Site.OrderingChannel? FindByMappings(System.Collections.Generic.IEnumerable<Dorroza.Settings.Site.OrderingChannel> channels, string name, string sourceId)
    {
        // There are two separate passes, so a source-id match on any channel wins over a name
        // match on any channel, even one that comes earlier in name order.
        foreach (var c in channels.Where(i => i.Mappings != null))
        {
            if (_mappingComparer.IsSourceIdMatch(c.Mappings!, sourceId))
            {
                return c;
            }
        }

        foreach (var c in channels.Where(i => i.Mappings != null))
        {
            if (_mappingComparer.IsNameMatch(c.Mappings!, name))
            {
                return c;
            }
        }

        return null;
    }
}
