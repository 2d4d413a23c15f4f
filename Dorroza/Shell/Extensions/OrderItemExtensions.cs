/*
 * Derives an order item's workflow state and its modifier text. The finished test looks only at
 * the last make step in the item's workflow. The released, started and in-progress predicates
 * combine that result with the item's own released and started flags. The modifier string flattens
 * nested modifiers into one comma-separated list and prefixes quantities above one.
 */
using Dorroza.Device;
using Dorroza.State;

namespace Dorroza.Shell.Extensions;
internal static class OrderItemExtensions
{
    /// <summary>
    /// Counts as finished when the item has no workflow steps, has no make step, or has a last make
    /// step whose station item is not an IMakeItem. Earlier make steps are never checked.
    /// </summary>
    public static bool MakeItemFinished(this IOrderItem item)
    {
        if (item.Workflow.Steps is null)
        {
            return true;
        }

        var last = item.Workflow.Steps
            .Where(s => s.StationType == StationType.Make)
            .LastOrDefault();

        if (last is null)
        {
            return true;
        }

        if (last.StationItem is not IMakeItem makeItem)
        {
            return true;
        }

        return makeItem.IsFinished;
    }

    public static string GetModifiersString(this IOrderItem orderItem)
    {
        var modifierNames = FlattenModifiers(orderItem.Modifiers);
        return string.Join(", ", modifierNames);
    }

    private static List<string> FlattenModifiers(IEnumerable<IOrderItem> modifiers)
    {
        var modifierNames = new List<string>();

        foreach (var modifier in modifiers)
        {
            // A quantity of 2 for "X" gives "2 x X". Nested names follow their parent.
            if (modifier.Quantity > 1)
            {
                modifierNames.Add($"{modifier.Quantity} x {modifier.Name}");
            }
            else
            {
                modifierNames.Add(modifier.Name);
            }

            if (modifier.Modifiers is not null && modifier.Modifiers.Any())
            {
                modifierNames.AddRange(FlattenModifiers(modifier.Modifiers));
            }
        }

        return modifierNames;
    }

    public static bool IsMade(this IOrderItem item)
    {
        // Ignored items and expo-only items are excluded; every other item counts as made.
        if (item.Ignored)
        {
            return false;
        }

        if (item.IsExpoOnly)
        {
            return false;
        }

        return true;
    }

    public static bool IsUnreleased(this IOrderItem item)
    {
        return !item.IsReleased && !item.MakeItemFinished();
    }

    public static bool IsReleased(this IOrderItem item)
    {
        // item.IsReleased without parentheses reads the interface property, not this extension
        // method.
        return item.IsReleased && !item.IsStarted && !item.MakeItemFinished();
    }

    public static bool IsInProgress(this IOrderItem item)
    {
        return item.IsStarted && !item.MakeItemFinished();
    }

    public static bool IsFinished(this IOrderItem item)
    {
        return item.MakeItemFinished();
    }
}
