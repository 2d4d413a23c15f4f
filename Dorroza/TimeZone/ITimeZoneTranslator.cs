/*
 * Converts a NodaTime zone into its offset at a given instant.
 */
using NodaTime;

namespace Dorroza.TimeZone;

internal interface ITimeZoneTranslator
{
    TimeZone FromNoda(DateTimeZone zone, Instant now);
}
