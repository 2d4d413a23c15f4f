/*
 * The context that calculator factories receive: a truncated current time and the station timing
 * provider.
 */
namespace Dorroza.State.Timing;

using Dorroza.State.Timing.Stations;

interface ICalculationContext
{
    DateTimeOffset CurrentTimeTruncated { get; }
    IStationTimingProvider StationProvider { get; }
}
