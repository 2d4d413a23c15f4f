/*
 * Formats optional durations as h:mm:ss at one hour or more and as m:ss otherwise, with "--" for
 * null.
 */
namespace Dorroza.Shell.Extensions;
internal static class TimeSpanExtensions
{
    public static string ToFormattedString(this TimeSpan? value)
    {
        if (value is null)
        {
            return "--";
        }

        return ToFormattedString(value.Value);
    }

    public static string ToFormattedString(this TimeSpan value)
    {
        if (value.TotalHours >= 1)
        {
            // Total hours are truncated, so 1.5 days shows as "36:00:00".
            return $"{(int)value.TotalHours}:{value.Minutes:D2}:{value.Seconds:D2}";
        }

        return $"{value.Minutes}:{value.Seconds:D2}";
    }
}
