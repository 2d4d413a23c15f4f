namespace Dorroza.Services;

/// <summary>
/// Measures the time between two moments in whole seconds.
/// </summary>
public interface IDurationCalculator
{
    int CalculateDuration(DateTimeOffset start, DateTimeOffset end);
}
