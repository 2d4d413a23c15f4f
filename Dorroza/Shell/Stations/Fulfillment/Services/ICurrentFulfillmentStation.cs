using Dorroza.State;
using Dorroza.Shell.Services;

namespace Dorroza.Shell.Stations.Fulfillment.Services;

/// <summary>
/// The fulfillment queue of the station this device shows.
/// </summary>
internal interface ICurrentFulfillmentStation : ICurrentStation
{
    IFulfillmentQueue Queue { get; }
}
