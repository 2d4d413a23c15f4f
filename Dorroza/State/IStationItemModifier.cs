using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Modifier attached to a station item. Modifiers can nest through the Modifiers list, and Quantity
/// multiplies the parent's count.
/// </summary>
public interface IStationItemModifier
{
    /// <summary>
    /// The modifier goes along with the parent when the parent is routed, or is separately routed.
    /// </summary>
    /// <remarks>
    /// Prepping of ingredients to go into magazines is typically handled by the same production equipment as the signature item. If it's truly special, producation might be different and this is false.
    /// </remarks>
    bool IsSeparatelyRouted { get; }
    
    /// <summary>
    /// Child items, typically not routed and prepared by parent.
    /// </summary>
    IReadOnlyList<IStationItemModifier> Modifiers { get; }

    /// <summary>
    /// OrderItem id for this ingredient item.
    /// </summary>
    IOrderItem OrderItem { get; }

    /// <summary>
    /// Name of the item, nullable if the item is generic.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Multiplier for the item count.
    /// </summary>
    int Quantity { get; }
}
