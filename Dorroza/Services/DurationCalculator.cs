namespace Dorroza.Services;

internal class DurationCalculator : IDurationCalculator
{
    /// <summary>
    /// Whole seconds from start to end; 10:00:00 to 10:01:30.9 gives 90.
    /// </summary>
    public int CalculateDuration(DateTimeOffset start, DateTimeOffset end) => (int)(end - start).TotalSeconds;
}
