/*
 * Extension methods for DateTimeOffset values: build a short elapsed-time string measured against
 * now, round up to the next whole second, or cut a value back to the start of its minute.
 */
namespace Dorroza.Shell.Extensions;
internal static class DateTimeOffsetExtensions
{
    public static string ToTimeDifferenceString(this DateTimeOffset dateTimeOffset)
    {
        var localTime = dateTimeOffset.ToLocalTime();
        var difference = DateTimeOffset.Now - localTime;
        // Hours and Minutes are components of the span, not totals, so whole days are dropped; a
        // 26h05m difference gives "2:05". Abs makes future times format the same way as past ones.
        int hours = Math.Abs(difference.Hours);
        int minutes = Math.Abs(difference.Minutes);

        if (hours > 0)
        {
            return $"{hours}:{minutes:D2}";
        }
        else
        {
            return $"{minutes}";
        }
    }

    public static DateTimeOffset RoundUpToWholeSecond(this DateTimeOffset dto)
    {
        if (dto.Millisecond > 0)
        {
            dto = dto.AddSeconds(1);
            // Rebuilding from the fields drops the fraction of the second and keeps the offset, so
            // 10:00:00.250 becomes 10:00:01.
            dto = new DateTimeOffset(dto.Year, dto.Month, dto.Day, dto.Hour, dto.Minute, dto.Second, dto.Offset);
        }
        return dto;
    }

    public static DateTimeOffset TruncateToMinutes(this DateTimeOffset dt)
    {
        return new DateTimeOffset(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0, dt.Offset);
    }
}
