/*
 * Sorts expo orders by their parent order with the shared OrderSorter and returns a new list.
 */
using Dorroza.State;
using Dorroza.Shell.Utilities;

namespace Dorroza.Shell.Stations.Expo.Providers;

internal static class ExpoOrdersSorter
{
    public static List<IExpoOrder> Sort(IEnumerable<IExpoOrder> orders) =>
        OrderSorter.Sort(orders, o => o.Order).ToList();
}
