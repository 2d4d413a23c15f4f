/*
 * Pairs the zone id with its UTC offset at the given instant, as a TimeSpan.
 */
using NodaTime;

namespace Dorroza.TimeZone;

internal class TimeZoneTranslator : ITimeZoneTranslator
{
    public TimeZone FromNoda(DateTimeZone zone, Instant now)
    {
        var offset = zone.GetUtcOffset(now);
        return new TimeZone(zone.Id, offset.ToTimeSpan());
    }
}
