/*
 * Flattens an order item's modifier tree, depth first, into a list for expo, with each shown
 * modifier followed by those nested under it. Quantities multiply down the tree. For example, a
 * modifier of quantity 2 under a modifier of quantity 3 shows as 6. A modifier the resolver hides
 * is left out, but its children are still visited and still carry its quantity in the product.
 */
using Dorroza.Shell.Resolvers;
using Dorroza.Shell.Stations.Expo.Models;
using Dorroza.State;

namespace Dorroza.Shell.Stations.Expo.Providers;

internal class ExpoItemModifierProvider(IItemFormatResolver itemFormatResolver)
    : IExpoItemModifierProvider
{
    public List<ExpoItemModifier> GetExpoItemModifiers(IOrderItem orderItem)
    {
        // The multiplier starts at 1, so the order item's own quantity is not folded into modifier
        // quantities.
        return GetExpoItemModifiers(orderItem.Modifiers, 1);
    }
    
    private List<ExpoItemModifier> GetExpoItemModifiers(IEnumerable<IOrderItem>? modifiers,
                                                        int parentQuantity)
    {
        var itemModifiers = new List<ExpoItemModifier>();

        if (modifiers is not null)
        {
            foreach (var modifier in modifiers)
            {
                var itemModifier = GetExpoItemModifier(modifier, parentQuantity);

                if (itemModifier is not null)
                {
                    itemModifiers.Add(itemModifier);
                }

                // Recurses with the running product: parent 1 and modifier quantity 3 give 3 for
                // that modifier's children.
                itemModifiers.AddRange(GetExpoItemModifiers(modifier.Modifiers,
                                                            modifier.Quantity * parentQuantity));
            }
        }

        return itemModifiers;
    }

    private ExpoItemModifier? GetExpoItemModifier(IOrderItem orderItem, int parentQuantity)
    {
        if (itemFormatResolver.ShowModifierOnExpo(orderItem))
        {
            return new ExpoItemModifier
                   {
                       Name = orderItem.Name ?? "",
                       Highlight = itemFormatResolver.HighlightModifier(orderItem),
                       Quantity = orderItem.Quantity * parentQuantity
                   };
        }

        return null;
    }
}
