/*
 * Builds one display line of modifiers for each advance-order item. GetModifiersString walks an
 * item's modifier tree depth-first, so each nested modifier is listed right after its parent, and
 * the names are joined with commas.
 */
using Dorroza.State.AdvanceOrders.Site;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Dialogs.AdvanceOrderDetails;

public partial class AdvanceOrderItemsContainer : ComponentBase
{
    [Parameter] public IEnumerable<AdvanceOrderItem> Items { get; set; }

    public string GetModifiersString(AdvanceOrderItem item)
    {
        // A null list gives an empty string. An empty list also ends up empty, since joining no
        // names returns an empty string.
        if (item.Modifiers == null)
        {
            return string.Empty;
        }

        // Build a flat list of modifier names
        var display = FlattenModifiers(item.Modifiers);

        return string.Join(", ", display);
    }

    private List<string> FlattenModifiers(
        IEnumerable<AdvanceOrderItemModifier> modifiers)
    {
        var display = new List<string>();

        // For each modifier, add its name and recursively process nested modifiers
        foreach (var modifier in modifiers)
        {
            // A quantity of 1 or less shows the bare name, while a quantity of 3 for "Cheese"
            // gives "3 x Cheese".
            if (modifier.Quantity > 1)
            {
                display.Add($"{modifier.Quantity} x {modifier.Name}");
            }
            else
            {
                display.Add(modifier.Name);
            }

            if (modifier.Modifiers != null && modifier.Modifiers.Any())
            {
                // Recursively add nested modifiers
                display.AddRange(FlattenModifiers(modifier.Modifiers));
            }
        }

        return display;
    }
}
