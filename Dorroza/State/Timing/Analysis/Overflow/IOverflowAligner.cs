/*
 * Aligns calculations that carry stations against an overall timing, using an alignFirst flag and
 * a station timing provider, and returns a class-typed result.
 */
namespace Dorroza.State.Timing.Analysis.Overflow;

using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Stations;

interface IOverflowAligner<TResult, TCalculation>
    where TResult : class
    where TCalculation : ITimeCalculationWithStations
{
    TResult Align(IEnumerable<TCalculation> calculations, ITimeCalculation overall, bool alignFirst, IStationTimingProvider stationProvider);
}
