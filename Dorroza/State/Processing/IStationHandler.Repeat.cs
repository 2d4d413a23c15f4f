/*
 * Opens, closes and updates stations. Closing names a reroute station, and both open and close
 * take an includeInProgress flag.
 */
using Dorroza.State.Changes;

namespace Dorroza.State.Processing
{
    internal interface IStationHandler
    {
        void Close(IStationInternal station, int rerouteStation, bool includeInProgress);
        void Open(IStationInternal station, bool transferRerouted, bool includeInProgress);
        void Update(StationInfo station);
    }
}
