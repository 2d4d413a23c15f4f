/*
 * Creates a limits provider for a station id.
 */
namespace Dorroza.State.Timing.Stations;

interface IStationLimitsProviderFactory
{
    IStationLimitsProvider Create(int station);
}
