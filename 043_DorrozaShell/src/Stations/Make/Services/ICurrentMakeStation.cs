using Dorroza.State;

namespace Dorroza.Shell.Stations.Make.Services;

/// <summary>
/// The make queue of the station this device shows.
/// </summary>
internal interface ICurrentMakeStation
{
    IMakeQueue Queue { get; }
}
