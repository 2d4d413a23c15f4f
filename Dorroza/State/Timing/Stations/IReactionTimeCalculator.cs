namespace Dorroza.State.Timing.Stations;

/// <summary>
/// Represents a calculator for determining reaction times at a given station, based on historical data and current timing information.
/// </summary>
public interface IReactionTimeCalculator
{
    /// <summary>
    /// Calculates the average reaction time for a station over a specified time range.
    /// </summary>
    /// <param name="station">The station for which to calculate the reaction time.</param>
    /// <param name="time">The point in time around which to calculate the reaction time.</param>
    /// <param name="historyMinutes">The number of minutes of historical data to consider in the calculation.</param>
    /// <returns>The average reaction time for the station over the specified time range.</returns>
    int Calculate(int station, DateTimeOffset time, int historyMinutes = 30);
}
