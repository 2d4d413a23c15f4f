using Dorroza.State;

namespace Dorroza.Shell.Stations.Overwatch.Providers;

/// <summary>
/// The orders that the overwatch shows.
/// </summary>
internal interface IOverwatchOrdersProvider : IDisposable
{
    event Action? Changed;
    bool ShouldConsiderOrder(IOrder order);
    void PopulateOrders(bool showReady, List<IOrder> orders);
}
