using Dorroza.State.Timing.Stations;

namespace Dorroza.Shell.Providers;

/// <summary>
/// The station's capacity, or the capacity of its override that is active now; int.MaxValue when
/// neither limits it.
/// </summary>
internal class CurrentCapacityProvider(IStationLimitsProviderFactory stationLimitsProviderFactory) : ICurrentCapacityProvider
{
    public int GetCapacity(int station) =>
        stationLimitsProviderFactory.Create(station).GetMaxStarted(DateTimeOffset.Now);
}
