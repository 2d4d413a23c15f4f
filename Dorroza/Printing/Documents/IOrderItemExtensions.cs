/*
 * Decides whether two order items can be merged into one line, ignoring their quantities.
 */
using Dorroza.State;

namespace Dorroza.Printing.Documents;

public static class IOrderItemExtensions
{
    public static bool CanConsolidate(this IOrderItem a, IOrderItem b) => Equal(a, b, compareQuantity: false);

    private static bool Equal(IOrderItem a, IOrderItem b, bool compareQuantity)
    {
        // A null item never consolidates.
        if (a == null || b == null)
            return false;

        // Matching ids mean the same item, which is never consolidated with itself.
        if (a.Id == b.Id)
            return false;

        // Only whether each item is canceled is compared, not the cancel times. For example, two
        // "Fries" with different ids, quantities 1 and 3, and otherwise equal fields can
        // consolidate.
        return a.CanceledTime.HasValue == b.CanceledTime.HasValue
            && a.Guest == b.Guest
            && a.Name == b.Name
            && a.Notes == b.Notes
            && a.Price == b.Price
            && (!compareQuantity || a.Quantity == b.Quantity)
            && Equal(a.Modifiers, b.Modifiers);
    }

    /// <summary>
    /// Modifier lists match only when each position matches, including quantity. The same
    /// reference, including both null, counts as equal.
    /// </summary>
    private static bool Equal(IReadOnlyList<IOrderItem> a, IReadOnlyList<IOrderItem> b)
    {
        if (a == b)
            return true;

        if (a == null || b == null)
            return false;

        if (a.Count != b.Count)
            return false;

        for (int i = 0; i < a.Count; i++)
        {
            if (!Equal(a[i], b[i], compareQuantity: true))
                return false;
        }

        return true;
    }
}
