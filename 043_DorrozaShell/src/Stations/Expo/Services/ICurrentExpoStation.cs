using Dorroza.State;

namespace Dorroza.Shell.Stations.Expo.Services;

/// <summary>
/// The expo queue of the station this device shows.
/// </summary>
internal interface ICurrentExpoStation
{
    IExpoQueue Queue { get; }
}
