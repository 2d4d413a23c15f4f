/*
 * Sorts fulfillment orders by their parent order with the shared OrderSorter and returns them as a
 * new list.
 */
using Dorroza.State;
using Dorroza.Shell.Utilities;

namespace Dorroza.Shell.Stations.Fulfillment.Providers;

internal static class FulfillmentOrdersSorter
{
    public static List<IFulfillmentOrder> Sort(IEnumerable<IFulfillmentOrder> orders) =>
        OrderSorter.Sort(orders, o => o.Order).ToList();
}
