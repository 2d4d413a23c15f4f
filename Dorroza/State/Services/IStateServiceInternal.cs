using System.Threading.Tasks;

namespace Dorroza.State.Services;

/// <summary>
/// State service methods the are not intended for general
/// consumption. For use by the state service orchestratior.
/// </summary>
internal interface IStateServiceInternal : IStateService
{
    /// <summary>
    /// These operations are meant only for the state service orchestrator, not general callers.
    /// </summary>
    Task OverrideStationCapacityAsync(StationCapacityOverride @override);

    Task SetDayPartAsync(DayPartSet dayPartSet);

    Task SetOrderTimingAsync(OrderTimingSet orderTimingSet);

    Task UpdateStationAsync(StationInfo station);
}
