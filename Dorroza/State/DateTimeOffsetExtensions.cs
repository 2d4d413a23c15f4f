namespace Dorroza.State;

/// <summary>
/// Rounding of times to the whole seconds that timing works in.
/// </summary>
public static class DateTimeOffsetExtensions
{
    /// <summary>
    /// Drops the fraction of a second, so 12:00:01.9 gives 12:00:01.
    /// </summary>
    public static DateTimeOffset TruncateToSeconds(this DateTimeOffset time) =>
        new(time.Ticks - time.Ticks % TimeSpan.TicksPerSecond, time.Offset);
}
