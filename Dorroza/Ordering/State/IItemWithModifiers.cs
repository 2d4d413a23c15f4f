using System.Collections.Generic;

namespace Dorroza.Ordering.State;

/// <summary>
/// An order entry with modifiers. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IItemWithModifiers : IOrderEntry
{
    IReadOnlyList<IOrderItemModifier> Modifiers { get; }
}
