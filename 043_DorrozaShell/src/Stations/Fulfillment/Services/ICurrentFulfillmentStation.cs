using Dorroza.State;

namespace Dorroza.Shell.Stations.Fulfillment.Services;

/// <summary>
/// The fulfillment queue of the station this device shows.
/// </summary>
internal interface ICurrentFulfillmentStation
{
    IFulfillmentQueue Queue { get; }
}
