/*
 * Formats nullable integers for display and shows dash placeholders when a value is null.
 */
namespace Dorroza.Shell.Extensions;
internal static class IntExtensions
{
    public static string ToTimeSpanString(this int? seconds)
    {
        if (seconds is null)
        {
            return "-:--";
        }

        TimeSpan time = TimeSpan.FromSeconds(seconds.Value);

        // Hours are truncated total hours, so 90061 seconds gives "25:01:01"; under an hour, 125
        // seconds gives "2:05".
        if (time.TotalHours >= 1)
        {
            return $"{(int)time.TotalHours}:{time.Minutes:D2}:{time.Seconds:D2}";
        }
        else
        {
            return $"{time.Minutes}:{time.Seconds:D2}";
        }
    }

    public static string ToPercentString(this int? percent)
    {
        if (percent is null)
        {
            return "--";
        }

        // The n0 format adds group separators and no decimals.
        return $"{percent:n0}%";
    }

    public static string ToNullableIntString(this int? number)
    {
        if (number is null)
        {
            return "--";
        }

        return number.ToString()!;
    }
}
