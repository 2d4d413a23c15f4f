/*
 * Tests a name, source id or source group id, singly or all at once, against a sequence of Mapping
 * entries.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Comparers;

public interface IMappingComparer
{
    bool IsMatch(IEnumerable<Mapping> mappings, string name, string sourceId, string sourceGroupId);
    bool IsNameMatch(IEnumerable<Mapping> mappings, string name);
    bool IsSourceIdMatch(IEnumerable<Mapping> mappings, string sourceId);
    bool IsSourceGroupIdMatch(IEnumerable<Mapping> mappings, string sourceGroupId);
}
