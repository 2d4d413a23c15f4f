/*
 * Checks a NewOrder and returns the first problem it finds as a message, or null when every check
 * passes. It checks the order's own fields first, then each item in list order, recursing through
 * nested modifiers, and finally ExtendedData. Checking stops at the first failure, so a caller
 * only ever sees one error at a time.
 */
using Dorroza.Api.Validation;

namespace Dorroza.Api.Order;

public class OrderValidator : IOrderValidator
{
    public string? Validate(NewOrder request)
    {
        if (string.IsNullOrEmpty(request.Name))
        {
            return "Name is required.";
        }

        if (string.IsNullOrEmpty(request.SourceChannelName))
        {
            return "SourceChannelName is required.";
        }

        // A null list and an empty list give the same message.
        if (request.Items is null || request.Items.Count == 0)
        {
            return "Items are required.";
        }

        foreach (NewOrderItem item in request.Items)
        {
            var itemError = Validate(item);
            if (itemError != null)
            {
                return itemError;
            }
        }

        if (request.ExtendedData != null)
        {
            var extendedDataError = ValidateExtendedData(request.ExtendedData);
            if (extendedDataError != null)
            {
                return extendedDataError;
            }
        }

        return null;
    }

    /// <summary>
    /// Needs a non-empty name and a quantity of at least one, then checks each modifier in order.
    /// </summary>
    private static string? Validate(NewOrderItem item)
    {
        if (string.IsNullOrEmpty(item.Name))
        {
            return "Item name is required.";
        }

        if (item.Quantity <= 0)
        {
            return "Item quantity must be greater than zero.";
        }

        // The null-conditional Count comparison is false for a null list, so an item without
        // modifiers passes.
        if (item.Modifiers?.Count > 0)
        {
            foreach (var modifier in item.Modifiers)
            {
                var modifierError = Validate(modifier);
                if (modifierError != null)
                {
                    return modifierError;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Recurses through modifiers of modifiers with no depth limit; every level needs a non-empty
    /// name and a positive quantity.
    /// </summary>
    private static string? Validate(NewOrderItemModifier newModifier)
    {
        if (string.IsNullOrEmpty(newModifier.Name))
        {
            return "Modifier name is required.";
        }

        if (newModifier.Quantity <= 0)
        {
            return "Modifier quantity must be greater than zero.";
        }

        if (newModifier.Modifiers?.Count > 0)
        {
            foreach (var modifier in newModifier.Modifiers)
            {
                var modifierError = Validate(modifier);
                if (modifierError != null)
                {
                    return modifierError;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// The limits are inclusive: ten entries, a 20-character key and a 100-character value all
    /// pass. With eleven entries the count check fails before any key is looked at.
    /// </summary>
    private static string? ValidateExtendedData(Dictionary<string, string> extendedData)
    {
        if (extendedData.Count > 10)
        {
            return "ExtendedData cannot have more than 10 entries.";
        }

        foreach (var kvp in extendedData)
        {
            // For each entry the key is checked before the value, so a long key is reported even
            // if its value is also too long.
            if (kvp.Key.Length > 20)
            {
                return "ExtendedData key cannot exceed 20 characters.";
            }
            if (kvp.Value.Length > 100)
            {
                return "ExtendedData value cannot exceed 100 characters.";
            }
        }

        return null;
    }
}
