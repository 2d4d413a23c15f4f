/*
 * Builds display summaries of an expo item's modifiers. The name list walks the expo item's own
 * modifier tree, while the count walks the linked order item's modifier tree. Both helpers recurse
 * depth first through nested modifiers.
 */
using Dorroza.State;
namespace Dorroza.Shell.Extensions;
internal static class ExpoItemExtensions
{
    public static string GetModifiersString(this IExpoItem expoItem)
    {
        var modifierNames = FlattenModifiers(expoItem.Modifiers);
        return string.Join(", ", modifierNames);
    }

    public static int GetTotalModifierCount(this IExpoItem expoItem)
    {
        return GetModifierCount(expoItem.OrderItem.Modifiers);
    }

    /// <summary>
    /// Adds each modifier's quantity and then the quantities nested under it. For example, a
    /// quantity-2 modifier that holds one quantity-1 modifier adds 3. A null or empty nested list
    /// stops the recursion.
    /// </summary>
    private static int GetModifierCount(IEnumerable<IOrderItem> modifiers)
    {
        int quantity = 0;

        foreach (var modifier in modifiers)
        {
            quantity += modifier.Quantity;

            if (modifier.Modifiers is not null && modifier.Modifiers.Any())
            {
                quantity += GetModifierCount(modifier.Modifiers);
            }
        }

        return quantity;
    }

    /// <summary>
    /// Each parent name comes before its nested names. Quantities are not shown here, unlike the
    /// order-item version.
    /// </summary>
    private static List<string> FlattenModifiers(IEnumerable<IStationItemModifier> modifiers)
    {
        var modifierNames = new List<string>();

        foreach (var modifier in modifiers)
        {
            modifierNames.Add(modifier.Name);

            if (modifier.Modifiers is not null && modifier.Modifiers.Any())
            {
                modifierNames.AddRange(FlattenModifiers(modifier.Modifiers));
            }
        }

        return modifierNames;
    }
}
