/*
 * Returns a station's timing by id, with an optional make flag that defaults to null.
 */
namespace Dorroza.State.Timing.Stations;

interface IStationTimingProvider
{
    IStationTiming GetTiming(int station, bool? isMake = default);
}
