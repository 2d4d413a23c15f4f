using Dorroza.State;

namespace Dorroza.Shell.Resolvers;

internal class ServiceItemResolver : IServiceItemResolver
{
    /// <summary>
    /// Sums each service item's quantity over the order's items that are not cancelled, keyed by
    /// service item number.
    /// </summary>
    public Dictionary<int, int> GetServiceItems(IOrder order)
    {
        Dictionary<int, int> serviceItems = [];

        foreach (IOrderItem item in order.Items.Where(i => i.CanceledTime is null))
        {
            foreach (KeyValuePair<int, int> serviceItem in item.ServiceItems)
            {
                serviceItems[serviceItem.Key] = serviceItems.GetValueOrDefault(serviceItem.Key) + serviceItem.Value;
            }
        }

        return serviceItems;
    }
}
