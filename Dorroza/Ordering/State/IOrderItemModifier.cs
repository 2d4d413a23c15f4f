using System;
using System.Collections.Generic;

namespace Dorroza.Ordering.State;

/// <summary>
/// A modifier of an ordered item or of another modifier. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IOrderItemModifier : IItemWithModifiers
{
    IReadOnlyList<IOrderEntryDiscount> Discounts { get; }

    Guid? ModifierCodeId { get; }

    Guid ModifierGroupId { get; }
}
