/*
 * Totals key ingredient amounts for a make item by walking its order item and the tree of station
 * modifiers beneath it. Each level's quantity is multiplied into the levels below it. Calculate
 * creates one dictionary that AddCounts and the mutually recursive AddModifierCounts and
 * AddModifierCount all add into, so an ingredient that appears at several levels sums into one
 * entry.
 */
using Dorroza.State;

namespace Dorroza.Shell.Calculators;

/// <summary>
/// Calculates the key ingredient counts for a make item by recursing through
/// the order item's key ingredients and its modifiers and their nested modifiers.
/// </summary>
internal class KeyIngredientCalculator : IKeyIngredientCalculator
{
    /// <inheritdoc />
    public Dictionary<int, int> Calculate(IMakeItem makeItem)
    {
        var result = new Dictionary<int, int>();
        AddCounts(result, makeItem.OrderItem, makeItem.Quantity);
        AddModifierCounts(result, makeItem.Modifiers, makeItem.Quantity);

        return result;
    }

    private static void AddCounts(Dictionary<int, int> result, IOrderItem item, int parentQuantity)
    {
        foreach (var keyIngredient in item.KeyIngredients)
        {
            var keyIngredientId = keyIngredient.KeyIngredient;
            // The multiplier is scaled by the combined quantity of every level above this item,
            // not only the item's own quantity.
            var totalAmount = keyIngredient.Multiplier * parentQuantity;

            // An ingredient id seen again, at this level or another, adds to the existing count
            // instead of replacing it.
            if (result.TryGetValue(keyIngredientId, out var existingCount))
            {
                result[keyIngredientId] = existingCount + totalAmount;
            }
            else
            {
                result[keyIngredientId] = totalAmount;
            }
        }
    }

    private void AddModifierCounts(Dictionary<int, int> result, IEnumerable<IStationItemModifier> modifiers, int parentQuantity)
    {
        foreach (var modifier in modifiers)
        {
            AddModifierCount(result, modifier, parentQuantity);
        }
    }

    private void AddModifierCount(Dictionary<int, int> result, IStationItemModifier modifier, int parentQuantity)
    {
        // For example, make quantity 2 with a modifier of quantity 3 gives 6. A nested modifier of
        // quantity 1 under it also receives 6, so a key ingredient with multiplier 2 there adds
        // 12.
        var modifierAmount = modifier.Quantity * parentQuantity;
        AddCounts(result, modifier.OrderItem, modifierAmount);
        AddModifierCounts(result, modifier.Modifiers, modifierAmount);
    }
}
