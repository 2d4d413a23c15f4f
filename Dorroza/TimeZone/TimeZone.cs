/*
 * Immutable pair of a zone id and its UTC offset.
 */
namespace Dorroza.TimeZone;

public struct TimeZone
{
    public TimeZone(string id, TimeSpan offset)
    {
        Id = id;
        Offset = offset;
    }

    public string Id { get; }
    public TimeSpan Offset { get; }
}
