/*
 * Contract for closing a station toward a reroute station, reopening it, and applying updated
 * station info.
 */
namespace Dorroza.State.Processing;

#pragma warning disable CA1812

//------------------------------------------------------------------------------
internal interface IStationHandler
{
    #region Methods

    void Close(IStationInternal station, int rerouteStation, bool includeInProgress);
    void Open(IStationInternal station, bool transferRerouted, bool includeInProgress);
    void Update(StationInfo station);

    #endregion
}
