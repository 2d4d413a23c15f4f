/*
 * Holds the truncated current time and station timing provider shared by one calculation pass.
 */
using Dorroza.State.Timing.Stations;

namespace Dorroza.State.Timing;

internal class CalculationContext(
    DateTimeOffset currentTimeTruncated,
    IStationTimingProvider stationProvider)
    : ICalculationContext
{
    public DateTimeOffset CurrentTimeTruncated { get; } = currentTimeTruncated;
    public IStationTimingProvider StationProvider { get; } = stationProvider;
}
