using Dorroza.State;
using Dorroza.Shell.Services;

namespace Dorroza.Shell.Stations.Expo.Services;

/// <summary>
/// The expo queue of the station this device shows.
/// </summary>
internal interface ICurrentExpoStation : ICurrentStation
{
    IExpoQueue Queue { get; }
}
