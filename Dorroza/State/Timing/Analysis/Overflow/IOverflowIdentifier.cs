/*
 * Sorts calculations that carry station lists into an OverflowSummary, given a station timing
 * provider.
 */
namespace Dorroza.State.Timing.Analysis.Overflow;

using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Stations;

interface IOverflowIdentifier<T>
    where T : ITimeCalculationWithStations
{
    OverflowSummary<T> Identify(IEnumerable<T> calculations, IStationTimingProvider stationProvider);
}
