using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Internal modifier that returns its child modifiers as internal types.
/// </summary>
internal interface IStationItemModifierInternal : IStationItemModifier, IStationItemModifierParent
{
    /// <summary>
    /// Child items, typically not routed and prepared by parent.
    /// </summary>
    new IReadOnlyList<IStationItemModifierInternal> Modifiers { get; }
}
