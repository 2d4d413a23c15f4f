/*
 * Holds the log timestamp format, with seven fractional-second digits and the UTC offset. It also
 * turns line breaks into '\r', collapsing "\r\n" first so that it yields one '\r' rather than two.
 */
namespace Dorroza.Logging;

internal static class FormatterHelper
{
    internal const string TimestampFormat = "yyyy-MM-dd HH:mm:ss.fffffff zzz";

    internal static string RemoveNewLines(string text)
    {
        text = text.Replace("\r\n", "\r");
        text = text.Replace('\n', '\r');
        return text;
    }
}
