namespace Dorroza.State;

/// <summary>
/// The earlier or later of two times.
/// </summary>
public static class DateTimeOffsetHelper
{
    public static DateTimeOffset Min(DateTimeOffset first, DateTimeOffset second) => first <= second ? first : second;

    public static DateTimeOffset Max(DateTimeOffset first, DateTimeOffset second) => first >= second ? first : second;
}
