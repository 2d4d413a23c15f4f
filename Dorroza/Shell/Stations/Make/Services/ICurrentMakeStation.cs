using Dorroza.State;
using Dorroza.Shell.Services;

namespace Dorroza.Shell.Stations.Make.Services;

/// <summary>
/// The make queue of the station this device shows.
/// </summary>
internal interface ICurrentMakeStation : ICurrentStation
{
    IMakeQueue Queue { get; }
}
