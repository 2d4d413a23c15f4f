/*
 * Contract for listing, looking up and resolving the current time zone.
 */
namespace Dorroza.TimeZone;

public interface ITimeZoneProvider
{
    IReadOnlyList<TimeZone> GetAll();
    TimeZone Get(string id);
    TimeZone GetCurrent();
}
