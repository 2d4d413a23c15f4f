using Dorroza.State;

namespace Dorroza.Shell.Stations.Fulfillment.Providers;

/// <summary>
/// The fulfillment orders the current station shows.
/// </summary>
internal interface IFulfillmentOrdersProvider
{
    int Count { get; }
    event Action<IFulfillmentOrder>? Added;
    event Action? Updated;
    event Action<IFulfillmentOrder>? Recalled;
    event Action<IFulfillmentOrder>? Removed;
    List<IFulfillmentOrder> GetRecords();
    bool ShouldConsider(IFulfillmentOrder record);
}
