using Dorroza.State;

namespace Dorroza.Shell.Calculators;

/// <summary>
/// A long living service which calculates the average time that make items on a station take.
/// </summary>
internal interface IAverageMakeTimeCalculator : IDisposable
{
    /// <summary>
    /// Executes the calculation algorithm based on the end time. This allows
    /// average times from the past to be calculated, not only from now.
    /// </summary>
    /// <param name="time">The time the calculation is being performed for.</param>
    /// <param name="historyMinutes">
    /// Optional. How far back, in minutes, from <paramref name="time"/> items
    /// will be considered. Defaults to <see cref="AverageMakeTimeCalculator.DefaultHistoryMinutes"/>.
    /// </param>
    /// <returns>The average time in seconds</returns>
    int Calculate(DateTimeOffset time, int historyMinutes = AverageMakeTimeCalculator.DefaultHistoryMinutes);

    /// <summary>
    /// Determines whether a make item is eligible to contribute to the
    /// average calculation, e.g. if it has finished without being canceled.
    /// </summary>
    /// <param name="makeItem">The make item to check.</param>
    /// <returns>True if the item should be considered, otherwise false.</returns>
    bool ShouldConsiderItem(IMakeItem makeItem);
}
