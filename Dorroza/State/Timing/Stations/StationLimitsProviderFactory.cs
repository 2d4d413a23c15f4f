/*
 * Reads a station's release and start limits from the state. A missing station, or a missing
 * setting, means no limit (int.MaxValue), and missing overrides mean none apply.
 */
namespace Dorroza.State.Timing.Stations;

internal class StationLimitsProviderFactory : IStationLimitsProviderFactory
{
    private readonly IState _state;

    public StationLimitsProviderFactory(IState state)
    {
        _state = state;
    }

    public IStationLimitsProvider Create(int stationNumber)
    {
        var station =_state.GetStation(stationNumber);
        if(station == null)
        {
            return new StationLimitsProvider(int.MaxValue, int.MaxValue, Array.Empty<IStationCapacityOverride>());
        }

        return new StationLimitsProvider(
            station.ReleasedItems ?? int.MaxValue,
            station.Capacity ?? int.MaxValue,
            station.CapacityOverrides ?? Array.Empty<IStationCapacityOverride>()
        );
    }
}
