using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Owner of station item modifiers. InsertModifier places a modifier at a given position, while
/// AddModifier adds one.
/// </summary>
internal interface IStationItemModifierParent
{
    /// <summary>
    /// Child items, typically not routed and prepared by parent.
    /// </summary>
    IReadOnlyList<IStationItemModifierInternal> Modifiers { get; }

    /// <summary>
    /// Item to prepare or the ingredients necessary. Typically the top parent is released. Mods, such as salad toppings for a salad-combo may have child items.
    /// </summary>
    IOrderItemInternal OrderItemInternal { get; }

    /// <summary>
    /// Adds a menu choice group to the station item.
    /// </summary>
    void AddModifier(IStationItemModifierInternal stationItemModifier);

    /// <summary>
    /// Inserts the modifier at the given position.
    /// </summary>
    void InsertModifier(int index, IStationItemModifierInternal modifier);
}
