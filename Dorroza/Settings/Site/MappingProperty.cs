/*
 * Properties a Mapping can select: RecordId, GroupId or Name.
 */
namespace Dorroza.Settings.Site;

public enum MappingProperty
{
    RecordId = 0,
    GroupId = 1,
    Name = 2
}
