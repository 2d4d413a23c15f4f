/*
 * Tests whether an order is open and holds at least one item that counts as made.
 */
using Dorroza.State;
namespace Dorroza.Shell.Extensions;
internal static class OrderExtensions
{
    public static bool HasMakeItemsAndNotFinished(this IOrder o)
    {
        return !o.IsFinished && !o.IsCanceled && o.Items.Any(x => x.IsMade());
    }
}
